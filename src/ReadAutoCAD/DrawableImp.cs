/*
 * A do-nothing drawable for the Teigha graphics interface: it draws nothing in either draw call,
 * sets no traits, is not persistent and reports no database object.
 */
namespace ReadAutoCAD
{
    public class DrawableImp : Teigha.GraphicsInterface.Drawable
    {
        protected override void SubViewportDraw(Teigha.GraphicsInterface.ViewportDraw vd)
        {
        }

        protected override int SubSetAttributes(Teigha.GraphicsInterface.DrawableTraits traits)
        {
            return 0;
        }

        protected override int SubViewportDrawLogicalFlags(Teigha.GraphicsInterface.ViewportDraw vd)
        {
            return 0;
        }

        protected override bool SubWorldDraw(Teigha.GraphicsInterface.WorldDraw wd)
        {
            return false;
        }

        public override bool IsPersistent { get { return false; } }

        /// <summary>
        /// The default ObjectId ties this drawable to no database object.
        /// </summary>
        public override Teigha.DatabaseServices.ObjectId Id {get {return  default(Teigha.DatabaseServices.ObjectId);}}
    }
}
