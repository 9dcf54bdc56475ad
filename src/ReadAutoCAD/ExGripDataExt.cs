/*
 * Pairs a flat grip-data collection with a collection of per-subentity grip groups; the
 * constructor creates both empty, and the properties replace either one whole.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace ReadAutoCAD
{
  public class ExGripDataExt
  {
    private ExGripDataCollection dataArray;
    private ExGripDataSubentCollection dataSub;
    public ExGripDataExt()
    {
      dataArray = new ExGripDataCollection();
      dataSub = new ExGripDataSubentCollection();
    }

    public ExGripDataCollection DataArray { get => dataArray; set => dataArray = value; }
    public ExGripDataSubentCollection DataSub { get => dataSub; set => dataSub = value; }
  }
}
