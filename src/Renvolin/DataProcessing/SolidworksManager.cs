using Renvolin.Data;
using Renvolin.Database;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using static Renvolin.DataProcessing.ASMDiff;
using static Renvolin.Utilities.Geom;
using static Renvolin.Utilities.M;
using Renvolin.Utilities;
using Renvolin.ConfigurationNS;
using Newtonsoft.Json;
using Feature = SolidWorks.Interop.sldworks.Feature;
using Configuration = SolidWorks.Interop.sldworks.Configuration;
using File = System.IO.File;

namespace Renvolin.DataProcessing
{
    public partial class SolidworksManager
    {
        public static SldWorks swApp;
        static readonly string config_errorMessage = "Unable to identify or Config Error";
        private static readonly int silent = 1;
        private static readonly int rebuild = 2;
        private static bool iteratingOverConfigurations = false;
        public DispatchWrapper[] bodyArray = null;

        public SolidworksManager()
        {
            StartSW();
        }

        private static SldWorks MakeSolidworksObj()
        {
          SldWorksClass swCls = new SldWorksClass();
          swCls.UserControl = false;
          swCls.Visible = false;
          return swCls;
        }

        public static void StartSW()
        {
           
           
            try
            {
                swApp = swApp ?? MakeSolidworksObj();

                //this will start SW if it is not launched and you can't do anything without it, so it is an easy way to test this. 
                string revision, date, id;
                swApp.GetBuildNumbers2(out revision, out date, out id);

            }
            catch (COMException comex)
            {
                if(CheckForSWCrashAndNotifyUser(comex))
                    ErrorReporting.ReportError(comex);
            }
            catch (System.Exception ex)
            {
                CheckForSWCrashAndNotifyUser(ex);
                throw new System.Exception("Problem detected while starting SOLIDWORKS. GW caught expection e2. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Given a SWFile object after it has been set up with the correct file path, pull properties from that file and update the object.
        /// </summary>
        /// <param name="swFile"></param>
        public void ExtractSWFilePropertiesAndAnalyzeFile(SWFile swFile, string config_name = "", ModelDoc2 swModelDoc2 = null)
        {
            //This function uses ref arguments to return the error and warning data
            int errors = 0;
            int warnings = 0;
            ModelDoc2 swModelDoc2prt = null;

            try
            {
                //if we get a null param, throw a new error 
                if (swFile == null)
                    throw new ArgumentNullException("swFile");

                //1st we need to get type
                swDocumentTypes_e swType = swFile.type;

                //we need a path, failure with no path
                if (swFile.filePath == null) throw new System.Exception("The swFile object has a null path which is not valid. ");

                //### Get SW PRT or ASM Document object
                //This is the primary call responsible for loading the SOLIDWORKS file. If the ModelDoc has already been open and its configuration are being iterated, then the doc arg will be passed and this wont be needed.
                swModelDoc2prt = swModelDoc2 ?? swApp.OpenDoc6(swFile.filePath, (int)swType, silent, config_name, ref errors, ref warnings);

                //special case, if we get a warning that the file is already open, we need to activate it and then ignore the warning
                if (warnings == (int)swFileLoadWarning_e.swFileAlreadyOpen)
                {
                    swModelDoc2prt = (ModelDoc2)swApp.ActivateDoc3(swFile.filePath, false, rebuild, ref errors);
                }

                if (errors != 0 || swModelDoc2prt == null)
                {
                    //if the errors are null (0), then swModelDocprt is null, and we need a new error code and description. 
                    ProcessFileOpeningErrors(errors, swFile, swModelDoc2prt == null);
                    return;
                }


                //2nd iterate over all configurations
                ProcessConfigurations(swFile, swModelDoc2prt);


                //2nd we can grab the data that is file type independent first, then loop into data that is filetype dependent
                GetMassProperties(swModelDoc2prt, swFile);
                GetMetaData(swModelDoc2prt, swFile);
                GetUnitsOfFile(swModelDoc2prt, swFile);
                GetBodyCount(swModelDoc2prt, swFile);

                //3rd we can collect the part feature data
               GetFileFeatures(swModelDoc2prt, swFile);

                GetAssemblyInterferenceStatus(swModelDoc2prt, swFile);
                GetAssemblyConfigurations(swModelDoc2prt, swFile);
                GetNumberOfPartsInAssembly(swModelDoc2prt, swFile);
                GetDrawingViews(swModelDoc2prt, swFile);

                 SaveSWFileAsSTL(swModelDoc2prt, swFile);
                SaveScreenShot(swModelDoc2prt, swFile);
                GetShapeComparison(swModelDoc2prt, swFile);

                



            }
            catch (System.Exception e)
            {
                ProcessExceptions(e, swFile);
            }

        }

        private void GetNumberOfPartsInAssembly(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if(swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                
            }
        }

        private void ProcessExceptions(System.Exception e, SWFile swFile)
        {
            swFile.errorWhileReading = true;
            CheckForSWCrashAndNotifyUser(e);
            RestartSolidWorksApp();
            ErrorReporting.ReportError(e);

            if (swFile is SWFileRU)
                throw new System.Exception(string.Format("Error processing file: {0}\nThe error message is:\n{1}", swFile.filePath, e));
            else
                throw new System.Exception(e.Message, e);
        }

        private void RestartSolidWorksApp()
        {
            try
            {
                try
                {
                    swApp.ExitApp();
                }
                catch (System.Exception) { }

                swApp = null;
                swApp = new SldWorksClass();

                string revision, date, id;
                swApp.GetBuildNumbers2(out revision, out date, out id);
            }
            catch(System.Exception exp2)
            {
                ErrorReporting.ReportError( new Exception("Restart of SW did not work", exp2) );
            }
        }


        /// <summary>
        /// An additional safety net - if the file is a drawing, assembly, or other, skip the RU compare step;
        /// 
        /// First, ensure the drawing and the STL files exist. 
        /// 
        /// Open the STL - actually we just look for STL files with identical names
        /// </summary>
        /// <param name="m"></param>
        /// <param name="f"></param>
        private void GetShapeComparison(ModelDoc2 m, SWFile f)
        {
            ShapeComparisonV2.CompareFileAgainstTargets(m, f);
        }

        private void ProcessFileOpeningErrors(int errors, SWFile swFile, bool isNull)
        {
            string error;
            if (errors == 0 && isNull)
            {
                error = "Could not open the SOLIDWORKS file. ";
                errors = -1;
            }
            else
                error = DecodeErrorNumber(errors);

            swFile.errorWhileReading = true;
            swFile.errormessages.Add("SW error code " + error);

            if (swFile.GetType() == typeof(SWFileRU))
                throw new System.Exception("SOLIDWORKS error while opening file.\n " + error + "\nSOLIDWORKS OpenDoc6 Error Code: " + errors);
        }

        private static bool CheckForSWCrashAndNotifyUser(System.Exception e)
        {
            if (e.Message.Contains("The remote procedure call failed") || e.Message.Contains("The server threw an exception")
                || e.Message.Contains("RPC_E_DISCONNECTED") || e.Message.Contains("RPC server is unavailable"))
            {
                SendMessage("------------------------------------------------------");
                SendMessage("SOLIDWORKS is not responding properly!");
                SendMessage(" ");
                SendMessage("SOLIDWORKS likely crashed in the background");
                SendMessage("The file that SOLIDWORKS was trying to read may be corrupted.");
                SendMessage("Garterel will attempt to restart the SLDWORKS.exe process automatically. ");
                SendMessage("------------------------------------------------------");

                try
                {
                    Process.GetProcesses().Where(pr => pr.ProcessName == "SLDWORKS").FirstOrDefault().Kill();
                }
                catch (System.Exception exp)
                {
                    ErrorReporting.ReportError(new System.Exception("Could not kill the SW process: ", exp));
                }


                return true;
            }
            else
                return false;

        }

        private string MetaDataToStringOutput(SWFile swFile)
        {
            string[] cols = new string[]
            { 
                swFile.swSumInfoTitle,
                swFile.swSumInfoSubject,
                swFile.swSumInfoAuthor,
                swFile.swSumInfoKeywords,
                swFile.swSumInfoComment,
                swFile.swSumInfoCreateDate,
                swFile.swSumInfoSaveDate
            };

            return string.Join(",", cols);
        }


        private void GetMetaData(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            swFile.swSumInfoTitle = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoTitle")];
            swFile.swSumInfoSubject = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoSubject")];
            swFile.swSumInfoAuthor = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoAuthor")];
            swFile.swSumInfoKeywords = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoKeywords")];
            swFile.swSumInfoComment = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoComment")];
            swFile.swSumInfoSavedBy = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoSavedBy")];
            swFile.swSumInfoCreateDate = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoCreateDate")];
            swFile.swSumInfoSaveDate = swModelDoc2.SummaryInfo[(int)Enum.Parse(typeof(swSummInfoField_e), "swSumInfoSaveDate")];
        }


        private string MassPropertiesToStringOutput(SWFile swFile)
        {
            string propStr = "";
            if (swFile.type == swDocumentTypes_e.swDocASSEMBLY || swFile.type == swDocumentTypes_e.swDocPART)
            {
                propStr = propStr + " , " + "Mass" + ", " + swFile.mass + ",";
                propStr = propStr + " " + "Volume" + ", " + swFile.volume + ",";
                propStr = propStr + " " + "Density" + " , " + swFile.density + ",";
                propStr = propStr + " " + "Surface area" + " , " + swFile.surfaceArea + ",";
                propStr = propStr + " " + "Center of mass - " + "X" + ", " + swFile.centerOfMassX + " ," + "Y:" + ", " + swFile.centerOfMassY + " ," + "and Z:" + ", " + swFile.centerOfMassZ + ",";
            }

            return propStr;
        }

        /// <summary>
        /// Collect the mass properties of the assembly or part
        /// </summary>
        /// <param name="swModelDoc2prt"></param>
        internal void GetMassProperties(ModelDoc2 swModelDoc2prt, SWFile f)
        {

            if (f.type == swDocumentTypes_e.swDocPART || f.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                swModelDoc2prt.ForceRebuild3(false);
                SolidWorks.Interop.sldworks.MassProperty CurMassProp = swModelDoc2prt.Extension.CreateMassProperty();
                CurMassProp.UseSystemUnits = true;

                //-------------- Mass
                f.mass = CurMassProp.Mass;
                f.volume = CurMassProp.Volume;
                if (f.volume == 0)
                {
                    string e = "SOLIDWORKS part or assembly file has no volume";
                    f.errormessages.Add(e);
                    f.errorWhileReading = true;
                    f.BodyCount = -1;
                    throw new System.ArgumentException(e, "Volume" );

                }

                f.density = CurMassProp.Density;
                f.surfaceArea = CurMassProp.SurfaceArea;
                double[] CenterOfMass = (double[])CurMassProp.CenterOfMass;
                f.centerOfMassX = CenterOfMass[0];
                f.centerOfMassY = CenterOfMass[1];
                f.centerOfMassZ = CenterOfMass[2];

                double[] PriMoment = (double[])CurMassProp.PrincipleMomentsOfInertia;
                f.principlemoment1 = PriMoment[0];
                f.principlemoment2 = PriMoment[1];
                f.principlemoment3 = PriMoment[2];
             
                f.principleAxisInertiaX = (double[])CurMassProp.get_PrincipleAxesOfInertia(0);
                f.principleAxisInertiaY = (double[])CurMassProp.get_PrincipleAxesOfInertia(1);
                f.principleAxisInertiaZ = (double[])CurMassProp.get_PrincipleAxesOfInertia(2);

            }
        }

        public void CloseAllSWDocuments()
        {
            swApp.CloseAllDocuments(true);
        }

        public swUnitSystem_e GetUnitsOfFile(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            int docSpecificUnits = (int)swUserPreferenceIntegerValue_e.swUnitSystem;
            swFile.Units = (swUnitSystem_e)swModelDoc2.Extension.GetUserPreferenceInteger(docSpecificUnits, (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified);

            return swFile.Units;
        }

        private void SendUserErrorInRubricMessage(string filepath, int errors = -1)
        {
            string errormessage = "Error while collecting rubric item data!";
            SendMessage("-------------------------------" + "\n" + errormessage + "\nA problem occurred with " + filepath);
            if (errors != -1)
                SendMessage(string.Format("Unable to open the correct answer file {0}\nSW opening error code: {1}\nSee " +
                    "http://help.solidworks.com/2019/english/api/swconst/SOLIDWORKS.Interop.swconst~" +
                    "SOLIDWORKS.Interop.swconst.swFileLoadError_e.html?verRedirect=1", filepath, errors));
            SendMessage("Grading will result in errors or invalid results.\n-------------------------------");
        }

        private void ProcessConfigurations(SWFile swFile, ModelDoc2 swModelDoc2)
        {
            if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                //set selected configuration option as that from drawing
                var selectedconfig = Config.selectedConfigurationOption;
                if (swFile.GetType() == typeof(SWFileRU))
                    selectedconfig = ((SWFileRU)swFile).configSWType_thisRuOnly;

                try
                {
                    if (!ProcessSWConfig_UseDefaultConfig(swModelDoc2, swFile, selectedconfig))
                    {
                        if (!ProcessSWConfig_UseSpecificConfig(swModelDoc2, swFile, selectedconfig))
                        {
                            ProcessSWConfig_TreatEachConfigAsSeperateFile(swModelDoc2, swFile, selectedconfig);
                            ProcessSWConfig_UseCurrentConfig(swModelDoc2, swFile, selectedconfig);
                        }
                    }
                }
                catch (Exception e)
                {
                    swFile.ActiveConfiguration = config_errorMessage;
                    ErrorReporting.ReportError(e);
                }
            }
        }


        private void ProcessSWConfig_UseCurrentConfig(ModelDoc2 swModelDoc2, SWFile swFile, ConfigurationOptions_e selectedconfig)
        {
            ConfigurationManager swConfigMgr = swModelDoc2.ConfigurationManager;
            if (swConfigMgr != null)
            {
                Configuration swConfig = swConfigMgr.ActiveConfiguration;
                if (swConfig != null)
                    swFile.ActiveConfiguration = swConfig.Name;
                else
                    swFile.ActiveConfiguration = config_errorMessage;
            }
            else
                swFile.ActiveConfiguration = config_errorMessage;
        }

        /// <summary>
        /// Instead of grading one ASM file with multiple configurations in one row, this option will act 
        /// like it is inserting more active SW files with multiple configurations when each config is treated
        /// as if it were its own file.
        /// 
        /// We need re-entrant code here
        /// </summary>
        /// <param name="swModelDoc2"></param>
        /// <param name="swFile"></param>
        /// <param name="selectedconfig"></param>
        /// <returns> whether the selected config was applied to the current ModelDoc2 </returns>
        private bool ProcessSWConfig_TreatEachConfigAsSeperateFile(ModelDoc2 swModelDoc2, SWFile swFile, ConfigurationOptions_e selectedconfig)
        {
            if (selectedconfig == ConfigurationOptions_e.treatEachConfigAsSepeateFile && !iteratingOverConfigurations)
            {
                iteratingOverConfigurations = true;
                foreach (string config_name in (string[])swModelDoc2.GetConfigurationNames())
                {
                    ProcessSingleSWConfig_asFile(swFile, swModelDoc2, config_name);
                }

                swFile.doNotAddToDB = true;  //the base config object has had its properties set, but we don't write this row to the student table.
                iteratingOverConfigurations = false;
            }

            return false;
        }

        private void ProcessSingleSWConfig_asFile(SWFile swFile, ModelDoc2 swModelDoc2, string config_name)
        {
            SWFile swFile2 = swFile.CloneAndClear();

            bool configSuccess = swModelDoc2.ShowConfiguration2(config_name);

            //CALL WHOLE AGAIN!
            ExtractSWFilePropertiesAndAnalyzeFile(swFile2, config_name, swModelDoc2);

            if (swFile2 != null && !swFile2.doNotAddToDB)
            {
                swFile2.ActiveConfiguration = config_name;
                //row name - use a student's name 1st based on the datacollection id for this entire run
                int student_id = DBHelper.AddStudent(swFile2.dataCollectionID, swFile2.userName);

                //adds filed and features using specific collection, file, student ids
                DBHelper.AddStudentFileAndFeatures(swFile2, student_id, swFile2.dataCollectionID);

                SendMessage(swFile.userName + " Config: " + swFile2.ActiveConfiguration);
            }

        }

        private bool ProcessSWConfig_UseSpecificConfig(ModelDoc2 swModelDoc2, SWFile swFile, ConfigurationOptions_e selectedconfig)
        {
            if (selectedconfig == ConfigurationOptions_e.gradeASpecificNamedConfigurationOnly)
            {
                //set name
                string configuration_name = Config.ConfigurationNameToUse;
                if (swFile.GetType() == typeof(SWFileRU))
                    configuration_name = ((SWFileRU)swFile).configSWName_thisRuOnly;

                bool configSuccess = swModelDoc2.ShowConfiguration2(configuration_name);

                if (configSuccess)
                {
                    swFile.ActiveConfiguration = configuration_name;
                    return true;
                }
            }

            return false;
        }

        private bool ProcessSWConfig_UseDefaultConfig(ModelDoc2 swModelDoc2, SWFile swFile, ConfigurationOptions_e selectedconfig)
        {
            if (selectedconfig == ConfigurationOptions_e.useDefaultConfigOnly)
            {
                bool configSuccess = swModelDoc2.ShowConfiguration2("default");
                if (configSuccess)
                {
                    swFile.ActiveConfiguration = "default";
                    return true;
                }
            }

            return false;
        }

        #region featureTree

        internal void GetFileFeatures(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            Feature swFeat = null;
            bool featureFlag = false;
            int totalCounter = 0, flagCounter = 0;

            //get the 1st t feature out of the model doc
            swFeat = (Feature)swModelDoc2.FirstFeature();

            while (swFeat != null)
            {
                bool[] isSupressedArray = (bool[])swFeat.IsSuppressed2((int)swInConfigurationOpts_e.swThisConfiguration, null);
                if (Config.DoIgnoreSuppressedFeatures && isSupressedArray[0])
                {
                    swFeat = NextFeat(swFeat);
                    continue;
                }

                //normal/exsiting whatever gwFileFeaure creation is fine
                gwFileFeature feature = new gwFileFeature(swFeat.Name, swFeat.GetTypeName2());

                FixSWFeatureNamingProblem(feature, swFeat);

                feature.AddMetadata(swFeat.CreatedBy, swFeat.DateCreated, swFeat.DateModified);

                GetSketchInformation(feature, swFeat, swFile);
                swFile.listOfFeatures.Add(feature);
                totalCounter++;
                if (featureFlag && feature.Type != "MateGroup") flagCounter++;

                //flag for after origin features.. (idea - it's fine if there are other origin proifle featurers without a 'fixed' reference. whatever the 2nd one is, ignore all features it.. Likely the user needed to make a new origin to rotate their model etc.)
                if (feature.Type == "OriginProfileFeature") featureFlag = true;

                if (feature.Type == "MateGroup")
                {
                    int countwithingroup = GetAssemblyMatesInMateGroup(swModelDoc2, swFile, swFeat);
                    totalCounter += countwithingroup;
                    flagCounter += countwithingroup;
                }

                swFeat = NextFeat(swFeat);
            }

            swFile.TotalNumberOfFeatures = totalCounter;
            swFile.NumberOfFeaturesAfterOrigin = flagCounter;
        }

        private Feature NextFeat(Feature swFeat)
        {
            return (Feature)swFeat.GetNextFeature();
        }

        internal int GetAssemblyMatesInMateGroup(ModelDoc2 swModelDoc2, SWFile swFile, Feature swParentFeature)
        {
            Feature swFeat = null;
            swFeat = swParentFeature.IGetFirstSubFeature();

            int count = 0;
            while (swFeat != null)
            {
                bool[] isSupressedArray = (bool[])swFeat.IsSuppressed2((int)swInConfigurationOpts_e.swThisConfiguration, null);
                if (Config.DoIgnoreSuppressedFeatures && isSupressedArray[0])
                {
                    swFeat = swFeat.IGetNextSubFeature();
                    continue;
                }

                    //normal/exsiting whatever gwFileFeaure creation is fine
                    gwFileFeature feature = new gwFileFeature(swFeat.Name, swFeat.GetTypeName2());
                feature.AddMetadata(swFeat.CreatedBy, swFeat.DateCreated, swFeat.DateModified);

                    swFeat = swFeat.IGetNextSubFeature();
                swFile.listOfFeatures.Add(feature);
                count++;
            }

            return count;
        }

        private void GetSketchInformation(gwFileFeature feature, Feature swFeat, SWFile swFile)
        {
            if (feature.Type.Equals("ProfileFeature"))
            {

                Sketch swSketch = (Sketch)swFeat.GetSpecificFeature2();
                feature.NumberSketchSegments = CountSketchSegments(swSketch);
                feature.NumberOfRelationsInSketch = CountSketchRelations(swSketch);
                feature.ConstrantStatus = GetConstraintStatus(swSketch);
            }
            else
                feature.ConstrantStatus = 0;
        }

        private int GetConstraintStatus(Sketch s)
        {
            return s.GetConstrainedStatus();
        }

        private int CountSketchRelations(Sketch s)
        {
            return s.RelationManager.GetRelationsCount((int)swSketchRelationFilterType_e.swAll);
        }

        private int CountSketchSegments(Sketch s)
        {
            var arr = (object[])s.GetSketchSegments();
            if (arr == null) return 0;
            return arr.Length;
        }

        private void FixSWFeatureNamingProblem(gwFileFeature feature, Feature swFeat)
        {
            //fix a bug where solidworks is returning opposite types for boss and cuts.
            if (feature.Type == "Extrusion")
            {
                feature.Type = "Boss";
            }
            else if (feature.Type == "ICE")
            {
                feature.Type = swFeat.GetTypeName();
            }
        }

        #endregion featureTree

        private double GetSensorValue(Sensor s)
        {
            int sensorType = s.SensorType;

            if (sensorType == (int)swSensorTypes_e.swSensorMassProperty)
            {
                //need type param
                string[] types = new[] { "in^3", "kg", "m^3", "m^2", "lb" }; //diff types

                for (int i = 0; i < types.Length; i++)
                {
                    string type = types[i];
                    s.UpdateSensor();
                    double retval;
                    bool success = s.GetSensorValue(out retval, out type);
                    if (success)
                        return retval;
                }
                return 0.0;
            }
            else
                return 0.0;
        }

        /// <summary>
        /// Mesure sensors have no specific type that the GW user can differentiate from other sensors.
        /// </summary>
        /// <param name="sensorType"></param>
        /// <returns></returns>
        private string ConvertSensorTypeToString(int sensorType)
        {
            switch (sensorType)
            {
                case (int)swSensorTypes_e.swSensorSimulation: return ("Simulation");
                case (int)swSensorTypes_e.swSensorMassProperty: return ("Mass Property");
                case (int)swSensorTypes_e.swSensorDimension: return ("Measurement");
                case (int)swSensorTypes_e.swSensorProximity: return ("Proximity");
                case (int)swSensorTypes_e.swSensorInterfaceDetection: return ("Interference Detection");
                default: return ("Unknown or Error");
            }
        }

        private void SaveSWFileAsSTL(ModelDoc2 swFileModel, SWFile swFile2)
        {
            if (Config.SavePartFilesAsStL == false)
                return;

            if (swFile2.type == swDocumentTypes_e.swDocPART || swFile2.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                if (swFile2.volume == 0)
                {
                    SendMessage("Cannot save an stl file with no volume.");
                    return;
                }
                string path = null;
                //save in it's filepath

                string fileName = swFile2.userName + "_" + swFile2.fileNumInFolder + ".stl";

                if (!Config.saveExportedFormatInRootFolder)
                {
                    path = Path.Combine(Path.GetDirectoryName(swFile2.filePath), fileName);
                }
                else
                {
                    path = Path.Combine(Config.RootPath, fileName);
                }

                //apparently the ISTLExportData interface was unreliable, so we're going 
                //to let the default settings handle things. 
                swFileModel.SaveAs(path);  //call the save stl method w/ config and path
            }
        }

        //must be used after mass properties set
        internal static void SaveFileComparisonSTL(string newFilePath, ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (File.Exists(newFilePath))
            {
                File.Delete(newFilePath);
            }

            AddAlignedCoordinateSystemToSWFile(swModelDoc2, swFile);

            swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLComponentsIntoOneFile, true);

            //add new coordinate system to file as per: 
            //https://help.solidworks.com/2019/English/api/sldworksapiprogguide/Exporting_Data/Saving_a_File_by_Using_the_Aligned_Coordinate_System_Option.htm?id=3239e16bae4448358f160695fa202328#Pg1

            //save the STL at fine quality
            swApp.SetUserPreferenceIntegerValue((int)swUserPreferenceIntegerValue_e.swSTLQuality, (int)swSTLQuality_e.swSTLQuality_Fine);

            int errors = 0;
            int longWarning_thatWeIGNORE = 0;
            swModelDoc2.Extension.SaveAs(
                newFilePath,
            /*version*/    (int)swSaveAsVersion_e.swSaveAsCurrentVersion,
            /*save opt*/    (int)swSaveAsOptions_e.swSaveAsOptions_Silent,
                        null,
                       ref errors,
                       ref longWarning_thatWeIGNORE);


        }

        private static void AddAlignedCoordinateSystemToSWFile(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (swFile.type == swDocumentTypes_e.swDocPART || swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                if (double.IsNaN(swFile.centerOfMassX))
                    throw new Exception("Mass properties must be set before performing file comparison");

                var debugString = new StringBuilder();

                //load coordinate center and perpendicular system directions as points
                SketchManager swSketchManager = swModelDoc2.SketchManager;  //used to make points
                swSketchManager.Insert3DSketch(true);
                swModelDoc2.SetAddToDB(true);  //required else sketch points don't select properly

                //create point at center of mass
                SketchPoint centerOfMassSketchPoint = InsertPointAtCenterOfMass(swFile, swSketchManager);

                //create 3 more points in the direction of the three principle axes
                List<SketchPoint> pointList = InsertPointsAlignedWithPrincipleAxes(swFile, swSketchManager, debugString);

                //turn off 3d sketch, required else we cant select the points individually

                swSketchManager.Insert3DSketch(true);
                swModelDoc2.SetAddToDB(false);

                //create selection objects
                SelectPointsForCoordinateSystemInsert(swModelDoc2, pointList, centerOfMassSketchPoint, debugString);

                //insert coordinate system
                string name = InsertCoordinateSystem(swModelDoc2);

                //next set some user preferences to ensure that this aligned coordinate system is used during saving - via SetUserPreferenceString() 
                SetCoordinateSystemToUseWhenSaving(swModelDoc2, name);
            }
        }

        private static string InsertCoordinateSystem(ModelDoc2 swModelDoc2)
        {
            //insert coordinate system
            FeatureManager swFeatureManager = swModelDoc2.FeatureManager;
            string typeName;
            Feature feat = swFeatureManager.InsertCoordinateSystem(false, false, false);
            return feat.GetNameForSelection(out typeName);
        }

        private static SketchPoint InsertPointAtCenterOfMass(SWFile swFile, SketchManager swSketchManager)
        {
            return swSketchManager.CreatePoint(swFile.centerOfMassX, swFile.centerOfMassY, swFile.centerOfMassZ);
        }

        private static List<SketchPoint> InsertPointsAlignedWithPrincipleAxes(SWFile swFile, SketchManager swSketchManager, StringBuilder debugString)
        {
            if (Config.debugging)
            {
                debugString.AppendLine(COM_toString(swFile));
            }

            List<double[]> principleAxisList = new List<double[]>();
            principleAxisList.Add(swFile.principleAxisInertiaX);
            principleAxisList.Add(swFile.principleAxisInertiaY);
            principleAxisList.Add(swFile.principleAxisInertiaZ);

            List<SketchPoint> pointList = new List<SketchPoint>();
            int debugCount = 0;
            double projectX, projectY, projectZ; //point in space in direction of principle axis
            const double pointDivisor = 0.1; //move next vertex a tenth of the way away from the alignment axis

            foreach (double[] axis in principleAxisList)
            {
                projectX = swFile.centerOfMassX + axis[0] * pointDivisor;
                projectY = swFile.centerOfMassY + axis[1] * pointDivisor;
                projectZ = swFile.centerOfMassZ + axis[2] * pointDivisor;

                pointList.Add(swSketchManager.CreatePoint(projectX, projectY, projectZ));

                if (Config.debugging)
                {
                    debugString.AppendLine(string.Format("Point # {0}, x {1}, y {2}, z {3}", debugCount, projectX, projectY, projectZ));
                }

                debugCount++;
            }

            return pointList;
        }

        private static void SaveDebugFilesForAddingCoordinateSystem(SWFile swFile, ModelDoc2 swModelDoc2, StringBuilder debugString)
        {
            string debugFileName1 = swFile.userName + "_" + swFile.fileNumInFolder + ".sldprt";
            string debugPath = Path.Combine(Config.RootPath, debugFileName1);
            int VersionOutArg = 0;
            int IrefOutArg = 0;
            swModelDoc2.Extension.SaveAs(
                debugPath,
                VersionOutArg,
                (int)swSaveAsOptions_e.swSaveAsOptions_Silent,
                null,
                ref IrefOutArg,
                ref VersionOutArg);

            debugFileName1 = swFile.userName + "_" + swFile.fileNumInFolder + "debug.txt";
            debugPath = Path.Combine(Config.RootPath, debugFileName1);

            File.WriteAllText(debugPath, debugString.ToString());
        }

        private static void SetCoordinateSystemToUseWhenSaving(ModelDoc2 swModelDoc2, string name)
        {
            swModelDoc2.Extension.SetUserPreferenceString(
                (int)swUserPreferenceStringValue_e.swFileSaveAsCoordinateSystem,
                (int)swUserPreferenceOption_e.swDetailingNoOptionSpecified,
                name);

            //keep the STL in that coordinate system: do not move it into positive space
            swApp.SetUserPreferenceToggle((int)swUserPreferenceToggle_e.swSTLDontTranslateToPositive, true);
        }

        private static string COM_toString(SWFile swFile)
        {
            return "CoMass = " + swFile.centerOfMassX.ToString() + " " + swFile.centerOfMassY.ToString() + " " + swFile.centerOfMassZ.ToString();
        }

        private void SaveScreenShot(ModelDoc2 swFileModel, SWFile swFile2)
        {
            if (Config.TakeScreenShot == false)
                return;

            List<string> nameList = new List<string> { "isometric", "top", "front", "right" };
            List<swStandardViews_e> viewlist = new List<swStandardViews_e>();
            viewlist.Add(swStandardViews_e.swIsometricView);
            viewlist.Add(swStandardViews_e.swTopView);
            viewlist.Add(swStandardViews_e.swFrontView);
            viewlist.Add(swStandardViews_e.swRightView);

            int count = 0;
            foreach (string name in nameList)
            {
                swFileModel.ShowNamedView2("", (int)viewlist[count]);
                swFileModel.ViewZoomtofit2();
                string fileName = swFile2.userName + "_" + swFile2.fileNumInFolder + "-" + name + "-" + swFile2.fileName + ".jpg";
                string path = null;
                //save in it's filepath
                if (!Config.saveExportedFormatInRootFolder)
                {
                    path =
                        Path.Combine(Path.GetDirectoryName(swFile2.filePath), fileName);
                }
                else
                {
                    path = Path.Combine(Config.RootPath, fileName);
                }

                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }

                swFileModel.SaveAs(path);

                count++;
            }
        }

        private string DecodeErrorNumber(int errorcode)
        {
            //----------- error number--------------------------------
            swFileLoadError_e loaderror;
            loaderror = (swFileLoadError_e)errorcode;
            if (loaderror == swFileLoadError_e.swAddinInteruptError) return ("The user attempted to open a file, and then interrupted the open-file routine to open a different file");
            else if (loaderror == swFileLoadError_e.swApplicationBusy) return ("The Application is busy.");
            else if (loaderror == swFileLoadError_e.swFileCriticalDataRepairError) return ("A document has critical data corruption.");
            else if (loaderror == swFileLoadError_e.swFileNotFoundError) return (" Unable to locate the file; the file is not loaded or the referenced file (that is, component) is suppressed.");
            else if (loaderror == swFileLoadError_e.swFileRequiresRepairError) return (" A document has non-critical custom property data corruption");
            else if (loaderror == swFileLoadError_e.swFileWithSameTitleAlreadyOpen) return ("A document with the same name is already open");
            else if (loaderror == swFileLoadError_e.swFutureVersion) return ("The document was saved in a future version of SOLIDWORKS");
            else if (loaderror == swFileLoadError_e.swGenericError) return ("Generic SOLIDWORKS Error: Another error was encountered");
            else if (loaderror == swFileLoadError_e.swInvalidFileTypeError) return ("File type argument is not valid");
            else if (loaderror == swFileLoadError_e.swLiquidMachineDoc) return ("File encrypted by Liquid Machines");
            else if (loaderror == swFileLoadError_e.swLowResourcesError) return (" File is open and blocked because the system memory is low, or the number of GDI handles has exceeded the allowed maximum");
            else if (loaderror == swFileLoadError_e.swNoDisplayData) return (" File contains no display data");
            else return "";
        }

        internal void CloseAllSWDocs()
        {
            try
            {
                swApp.CloseAllDocuments(true);
            }
            catch (System.Exception) { }
        }

        public static void CloseSW()
        {
            if (swApp != null)
            {
                try
                {
                    swApp.ExitApp();
                    swApp = null;
                }
                catch (System.Exception e)
                {
                    ErrorReporting.ReportError(e);
                }
            }
        }

        #region diffing_Experimental_ETPM_Attempt

        internal void SubtractFilesExperimental(string answerPath, string studentPath, string outfilePath)
        {
        }

        #endregion diffing

        internal void LoopOverConfigurations(string path)
        {
            int err = 0;
            int warn = 0;

            ModelDoc2 swModelDoc2 = swApp.OpenDoc6(path, (int)swDocumentTypes_e.swDocPART,
                (int)swOpenDocOptions_e.swOpenDocOptions_Silent, "", ref err, ref warn);

            string[] configurationNames = (string[])swModelDoc2.GetConfigurationNames();
            foreach (string name in configurationNames)
            {
                SendMessage(name);
            }
        }




    }
}
