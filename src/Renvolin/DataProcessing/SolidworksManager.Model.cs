using Renvolin.Data;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Collections.Generic;
using System.Text;

namespace Renvolin.DataProcessing
{
    /// <summary>
    /// The model data that SolidworksManager collects by document type: bodies of parts, interference
    /// and exploded configurations of assemblies, views of drawings; and the point selection for the
    /// aligned coordinate system.
    /// </summary>
    public partial class SolidworksManager
    {
        /// <summary>
        /// Number of solid bodies of a part.
        /// </summary>
        private void GetBodyCount(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (swFile.type == swDocumentTypes_e.swDocPART)
            {
                object[] bodies = (object[])((PartDoc)swModelDoc2).GetBodies2((int)swBodyType_e.swSolidBody, true);
                swFile.BodyCount = bodies == null ? 0 : bodies.Length;
            }
        }

        /// <summary>
        /// 1 when the components of an assembly interfere, 0 when they don't.
        /// </summary>
        private void GetAssemblyInterferenceStatus(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                InterferenceDetectionMgr interferenceManager = ((AssemblyDoc)swModelDoc2).InterferenceDetectionManager;
                int interferenceCount = interferenceManager.GetInterferenceCount();
                interferenceManager.Done();
                swFile.hasInterference = interferenceCount > 0 ? 1 : 0;
            }
        }

        /// <summary>
        /// Number of configurations of an assembly that have an exploded view.
        /// </summary>
        private void GetAssemblyConfigurations(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (swFile.type == swDocumentTypes_e.swDocASSEMBLY)
            {
                int explodedConfigurations = 0;
                foreach (string configName in (string[])swModelDoc2.GetConfigurationNames())
                {
                    if (((AssemblyDoc)swModelDoc2).GetExplodedViewCount2(configName) > 0)
                    {
                        explodedConfigurations++;
                    }
                }
                swFile.NumberOfExplodedAssemblyConfigs = explodedConfigurations;
            }
        }

        /// <summary>
        /// The views of a drawing, sheets included (type 1), with their annotations, referenced model and
        /// orientation.
        /// </summary>
        private void GetDrawingViews(ModelDoc2 swModelDoc2, SWFile swFile)
        {
            if (swFile.type == swDocumentTypes_e.swDocDRAWING)
            {
                View swView = (View)((DrawingDoc)swModelDoc2).GetFirstView();
                while (swView != null)
                {
                    swFile.Drawingviews.Add(new gwDrawingView()
                    {
                        Name = swView.Name,
                        type_view = swView.Type,
                        annotationCount = swView.GetAnnotationCount(),
                        ReferencedDoc = swView.GetReferencedModelName(),
                        MathTransform = (double[])swView.ModelToViewTransform.ArrayData
                    });
                    swView = (View)swView.GetNextView();
                }
            }
        }

        /// <summary>
        /// Selects the points the coordinate system is inserted on: the centre of mass as origin (mark 1),
        /// the point on the first principal axis as X direction (mark 2) and on the second as Y (mark 4).
        /// </summary>
        private static void SelectPointsForCoordinateSystemInsert(ModelDoc2 swModelDoc2, List<SketchPoint> pointList, SketchPoint centerOfMassSketchPoint, StringBuilder debugString)
        {
            SelectionMgr swSelectionManager = (SelectionMgr)swModelDoc2.SelectionManager;
            swModelDoc2.ClearSelection2(true);
            SelectData swSelData = swSelectionManager.CreateSelectData();

            swSelData.Mark = 1;
            if (!centerOfMassSketchPoint.Select4(true, swSelData)) { debugString.AppendLine("point selection error"); }

            int[] marks = { 2, 4 };
            for (int i = 0; i < marks.Length; i++)
            {
                swSelData.Mark = marks[i];
                if (!pointList[i].Select4(true, swSelData)) { debugString.AppendLine(" axis selection error " + i); }
            }
        }
    }
}
