// Stand-in for the Teigha DWG SDK (namespace Teigha.Geometry): only what the project calls.
namespace Teigha.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
    }
}
