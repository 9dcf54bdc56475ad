// Stand-in for the Teigha DWG SDK (namespace Teigha.DatabaseServices), not the SDK: only the
// members the project calls. Database.ReadDwgFile reads the text (DXF) form of a drawing, and of
// it only the LINE entities of the ENTITIES section (layer, start and end point); a binary DWG or
// binary DXF file is refused with an exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Teigha.Geometry;

namespace Teigha.DatabaseServices
{
    public enum OpenMode
    {
        ForRead
    }

    public enum FindFileHint
    {
        Default
    }

    public struct FullSubentityPath
    {
    }

    public struct ObjectId
    {
        private readonly DBObject target;

        internal ObjectId(DBObject target) { this.target = target; }

        public DBObject GetObject(OpenMode mode) { return target; }
    }

    public class DBObject : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class Line : DBObject
    {
        internal double[] Coordinates = new double[6];

        public string Layer { get; internal set; } = "0";
        public Point3d StartPoint { get { return new Point3d(Coordinates[0], Coordinates[1], Coordinates[2]); } }
        public Point3d EndPoint { get { return new Point3d(Coordinates[3], Coordinates[4], Coordinates[5]); } }
    }

    /// <summary>A block (here only model space); enumerates the ids of its entities.</summary>
    public class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<DBObject> Entities = new List<DBObject>();

        public ObjectId LayoutId { get { return default(ObjectId); } }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            foreach (DBObject entity in Entities)
                yield return new ObjectId(entity);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Layout : DBObject
    {
        public ObjectId CurrentViewportId { get { return default(ObjectId); } }
        public bool PlotPlotStyles { get { return false; } }
        public bool ShowPlotStyles { get { return false; } }
        public string CurrentStyleSheet { get { return string.Empty; } }
    }

    public abstract class HostApplicationServices
    {
        public static HostApplicationServices Current { get; set; }

        public abstract string FindFile(string fileName, Database database, FindFileHint hint);
    }

    public class Database : IDisposable
    {
        private readonly BlockTableRecord modelSpace = new BlockTableRecord();

        public bool TileMode { get { return true; } }
        public ObjectId CurrentViewportTableRecordId { get { return default(ObjectId); } }
        /// <summary>Model space, the block that holds the lines read from the file.</summary>
        public ObjectId CurrentSpaceId { get { return new ObjectId(modelSpace); } }

        /// <summary>
        /// Reads the LINE entities of a text DXF file into model space: group codes 0 (entity
        /// type), 8 (layer), 10/20/30 (start point) and 11/21/31 (end point) in the ENTITIES section.
        /// </summary>
        public void ReadDwgFile(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string head = Encoding.ASCII.GetString(bytes, 0, Math.Min(bytes.Length, 18));
            if (head.StartsWith("AC10") || head.StartsWith("AutoCAD Binary DXF"))
                throw new InvalidDataException("不能读取二进制的DWG/DXF文件，请在CAD中将图纸另存为文本格式的DXF文件后再导入！");
            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                // Files before AutoCAD 2007 are written in the system code page.
                text = Encoding.Default.GetString(bytes);
            }
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            bool isDxf = false;
            string section = null;
            Line line = null;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), out code))
                    throw new InvalidDataException("不是有效的DXF文本文件！");
                string value = lines[i + 1].Trim();
                if (code == 0)
                {
                    if (line != null)
                        modelSpace.Entities.Add(line);
                    line = null;
                    if (value == "SECTION")
                        isDxf = true;
                    else if (value == "ENDSEC")
                        section = null;
                    else if (value == "LINE" && section == "ENTITIES")
                        line = new Line();
                }
                else if (code == 2 && section == null)
                {
                    section = value;
                }
                else if (line != null && code == 8)
                {
                    line.Layer = value;
                }
                else if (line != null && (code == 10 || code == 20 || code == 30 || code == 11 || code == 21 || code == 31))
                {
                    double coordinate;
                    if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out coordinate))
                        throw new InvalidDataException("不是有效的DXF文本文件！");
                    // 10/20/30 -> 0/1/2 and 11/21/31 -> 3/4/5
                    line.Coordinates[(code / 10 - 1) + (code % 10) * 3] = coordinate;
                }
            }
            if (!isDxf)
                throw new InvalidDataException("不是有效的DXF文本文件！");
        }

        public void Dispose() { }
    }
}
