/*
 * Typed CollectionBase list of ExGripDrag items; the indexer casts stored elements back and throws
 * for an index outside the list.
 */
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace ReadAutoCAD
{
  public class ExGripDragCollection : System.Collections.CollectionBase
  {
    public ExGripDrag this[int index]
    {
      get { return (ExGripDrag)List[index]; }
      set { List[index] = value; }
    }

    public void Add(ExGripDrag grData)
    {
      List.Add(grData);
    }
  }
}
