/*
 * Defines an empty class whose only member is a parameterless constructor.
 */
using Renvolin.Data;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Renvolin.DataProcessing
{
    class PreAnalysis
    {

        public PreAnalysis()
        {
        }
    }

}
