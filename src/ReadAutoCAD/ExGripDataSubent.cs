/*
 * Groups grip data under the FullSubentityPath it belongs to, and stores such groups in a typed
 * CollectionBase list.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace ReadAutoCAD
{
  public class ExGripDataSubent
  {
    private FullSubentityPath entityPath;
    private ExGripDataCollection subData;
    /// <summary>
    /// Both fields start as new empty objects, so the properties read non-null until a caller
    /// assigns null.
    /// </summary>
    public ExGripDataSubent()
    {
      entityPath = new FullSubentityPath();
      subData = new ExGripDataCollection();
    }

    public FullSubentityPath EntPath { get => entityPath; set => entityPath = value; }
    public ExGripDataCollection SubData { get => subData; set => subData = value; }
  }
  public class ExGripDataSubentCollection : System.Collections.CollectionBase
  {
    public ExGripDataSubent this[int index]
    {
      get { return (ExGripDataSubent)List[index]; }
      set { List[index] = value; }
    }

    public void Add(ExGripDataSubent grData)
    {
      List.Add(grData);
    }
  }
}
