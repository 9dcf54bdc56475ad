/*
 * A list of ExGripData built on CollectionBase, whose indexer and Add read and write the inner
 * List and cast items back to ExGripData.
 */
using System.Collections;
using System.Collections.Generic;

namespace ReadAutoCAD
{
    public class ExGripDataCollection:CollectionBase
    {
        #region 属性成员
        public ExGripData this[int index]
        {
            get { return (ExGripData)List[index]; }
            set { List[index] = value; }
        }
        #endregion

        #region 方法成员
        public void Add(ExGripData grData)
        {
            List.Add(grData);
        }
        #endregion
    }
}
