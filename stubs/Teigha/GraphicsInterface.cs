// Stand-in for the Teigha DWG SDK (namespace Teigha.GraphicsInterface): only the types the
// project names, and the members ReadAutoCAD.DrawableImp overrides. Nothing here draws.
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Teigha.GraphicsInterface
{
    public class ViewportDraw { }

    public class WorldDraw { }

    public class DrawableTraits { }

    public abstract class Drawable
    {
        protected abstract void SubViewportDraw(ViewportDraw vd);
        protected abstract int SubSetAttributes(DrawableTraits traits);
        protected abstract int SubViewportDrawLogicalFlags(ViewportDraw vd);
        protected abstract bool SubWorldDraw(WorldDraw wd);
        public abstract bool IsPersistent { get; }
        public abstract ObjectId Id { get; }
    }

    public class ContextForDbDatabase
    {
        public bool IsPlotGeneration { get; set; }
        public void LoadPlotStyleTable(StreamBuf buf) { }
    }
}
