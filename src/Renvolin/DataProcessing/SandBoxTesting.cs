/*
 * Manual experiments that run the SOLIDWORKS manager against fixed files on a local desktop path.
 * One tries a boolean subtraction of two parts that writes an image, and the other loops over the
 * configurations of a single part. Both work only where those exact files exist.
 */
namespace Renvolin.DataProcessing
{
    class SandBoxTesting
    {
        internal void PreformBooleanDiffExperimental()
        {
            SolidworksManager solidworksManager = new SolidworksManager();

            string filePath1 = @"C:\Users\fendedor\Desktop\GarterelTesting\boolTest\studentA_Ex-4.SLDPRT";

            string filePath2 = @"C:\Users\fendedor\Desktop\GarterelTesting\boolTest\studentB_EX4.SLDPRT";

            string outputPath= @"C:\Users\fendedor\Desktop\GarterelTesting\boolTest\test.png";

            solidworksManager.SubtractFilesExperimental(filePath1, filePath2, outputPath);
        }

        internal void Getconfigurations()
        {
            SolidworksManager solidworksManager = new SolidworksManager();

            string filePath1 = @"C:\Users\fendedor\Desktop\GarterelTesting\configurationTest\partWithConfigurations.SLDPRT";

            solidworksManager.LoopOverConfigurations(filePath1);
        }
    }
}
