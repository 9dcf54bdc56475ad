/*
 * Reads the active viewport and the plot style settings from a Teigha database. Both methods start
 * from the current space's block table record and open its layout. The viewport lookup skips the
 * layout when tiled model space is on. The plot style loader always uses the layout, and it loads
 * a style table into the given context only when that layout asks for plot styles and the file can
 * be found.
 */
using System.Windows.Forms;
using System.Windows.Interop;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.GraphicsInterface;

namespace ReadAutoCAD
{
    class LayoutViewHelper
    {
        public static ObjectId GetCurrentLayoutViewportId(Database acCurDb)
        {
            // In paper space, we pick the ID from the current view from
            // the layout itself, otherwise we can use the one from the
            // database
            if (acCurDb.TileMode)
                return acCurDb.CurrentViewportTableRecordId;
            ObjectId vpId;
            ObjectId spaceId = acCurDb.CurrentSpaceId;
            BlockTableRecord currBTR =
                (BlockTableRecord)spaceId.GetObject(OpenMode.ForRead);
            // The record is needed only to reach LayoutId, so it is disposed once the viewport id
            // has been copied out.
            using (currBTR)
            {
                Layout currLayout =
                    (Layout)(currBTR.LayoutId.GetObject(OpenMode.ForRead));
                vpId = currLayout.CurrentViewportId;
            }
            return vpId;
        }

        public static void LoadPlotStyleTable(Database acCurDb, ContextForDbDatabase ctx)
        {
            // In paper space, the PlotStyles need to be retrieved from the
            // Layout, otherwise from the view information
            ObjectId btrId;
            btrId = acCurDb.CurrentSpaceId;
            BlockTableRecord 
                currBTR =
                    (BlockTableRecord)btrId.GetObject(OpenMode.ForRead);
            using (currBTR)
            {
                Layout
                    currLayout =
                        (Layout)(currBTR.LayoutId.GetObject(OpenMode.ForRead));
                using (currLayout)
                {
                    // Plot generation follows PlotPlotStyles and display follows ShowPlotStyles;
                    // for example, with IsPlotGeneration true and PlotPlotStyles false, nothing
                    // loads even if ShowPlotStyles is true.
                    if ((ctx.IsPlotGeneration ?
                        currLayout.PlotPlotStyles :
                        currLayout.ShowPlotStyles)
                    )
                    {
                        string psFile = currLayout.CurrentStyleSheet;
                        if (psFile.Length > 0)
                        {
                            string file =
                                ((AppHostServices)HostApplicationServices.Current)
                                    .FindFile(psFile, acCurDb,
                                        FindFileHint.Default);
                            // An empty result from FindFile means the style sheet was not found,
                            // and no table is loaded.
                            if (file.Length > 0)
                            {
                                FileStreamBuf buf = new FileStreamBuf(file);
                                using (buf)
                                    ctx.LoadPlotStyleTable(buf);
                            }
                        }
                    }
                }
            }
        }

    }
}
