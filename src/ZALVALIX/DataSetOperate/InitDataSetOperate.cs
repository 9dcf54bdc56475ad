/*
 * Saves a SaveDataSet to disk with BinaryFormatter and loads it back, either gzip-compressed or as
 * raw bytes. A file must be read back by the matching pair: the compressed writer with the
 * compressed reader, the plain writer with the plain reader. The compressed writer first copies
 * any existing file to a "_bak.n" file beside it. Both readers attach SaveDataSetBinder, which
 * stops deserialization at the first type outside its short allow-list.
 */
using ZALVALIX.MyDataSet;
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;

namespace ZALVALIX.DataSetOperate
{
    /// <summary>
    /// 初始化DataSet相关操作
    /// </summary>
    public static class InitDataSetOperate
    {
        #region 对默认的DataSet保存数据进行序列化操作
        /// <summary>
        /// 对默认的DataSet进行序列化操作并进行zip压缩
        /// </summary>
        /// <param name="ds">需要序列化的数据</param>
        /// <param name="filename">文件名</param>
        /// <returns>返回文件名，空则操作失败</returns>
        public static string DataSetSerializerCompression(SaveDataSet ds, string filename)
        {
            // Starts as the file name; the catch clears it but then rethrows, so a caller receives
            // either the file name or an exception.
            string returnString = filename;
            try
            {
                //对现有的DataSet对象进行二进制序列化操作
                IFormatter ser = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                // Serializing into memory first means that if serialization throws, the existing
                // file and its backup are left untouched.
                ser.Serialize(ms, ds);//默认的DataSet一定要实现序列化
                byte[] data = ms.ToArray();
                ms.Close();
                ms.Dispose();
                if (File.Exists(filename))
                {
                    string fileDirectory = Path.GetDirectoryName(filename);     //获取文件的父目录
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filename);   //获取文件的名称，不带有后缀名
                    // For example, "C:\data\model.dat" gives the backup path
                    // "C:\data\model_bak.n", and the original extension is dropped.
                    string backUpFileName = Path.Combine(fileDirectory, fileNameWithoutExtension + "_bak.n");
                    // File.Copy without overwrite throws if the target exists, so an older backup
                    // is removed first.
                    if (File.Exists(backUpFileName))
                    {
                        File.Delete(backUpFileName);
                    }

                    File.Copy(filename, backUpFileName);
                    // The old file is deleted only after the copy succeeds, so a backup exists
                    // before the new file is created.
                    File.Delete(filename);
                }

                //创建带有压缩功能的写流
                FileStream fs = File.Create(filename);
                // leaveOpen is true, so the GZipStream must be closed before fs; closing it writes
                // the gzip footer into fs.
                GZipStream gz = new GZipStream(fs, CompressionMode.Compress, true);
                gz.Write(data, 0, data.Length);             //写入压缩文件流
                gz.Close();
                gz.Dispose();
                fs.Close();
                fs.Dispose();
            }
            catch (Exception ex)
            {
                returnString = string.Empty;  //将文件名清空，说明操作失败
                throw ex;
            }

            return returnString;
        }

        /// <summary>
        /// 没有进行压缩的序列化操作
        /// </summary>
        public static string DataSetSerializer(SaveDataSet ds, string filename)
        {
            string returnString = filename;
            try
            {
                //对现有的DataSet对象进行二进制序列化操作
                IFormatter ser = new BinaryFormatter();
                // File.Create overwrites any existing file, and unlike the compressed writer, this
                // one makes no backup.
                FileStream fs = File.Create(filename);
                ser.Serialize(fs, ds);//默认的DataSet一定要实现序列化
                fs.Close();
                fs.Dispose();
            }
            catch (Exception)
            {
                returnString = string.Empty;  //将文件名清空，说明操作失败
                throw;
            }

            return returnString;
        }
        #endregion

        #region 对经过序列化操作并压缩保存的文件进行反序列化与解压
        /// <summary>
        /// 对压缩序列化保存的文件行反序列化并解压
        /// </summary>
        /// <param name="_filePath">文件路径</param>
        /// <returns>反序列化并解压完成的tSS数据集</returns>
        public static SaveDataSet DataSetDeserializeDecopmpress(string _filePath)
        {
            FileStream fs = File.OpenRead(_filePath);
            fs.Position = 0;
            GZipStream gz = new GZipStream(fs, CompressionMode.Decompress);
            // The data is read in 4096-byte chunks until Read returns 0; 10000 decompressed bytes
            // arrive as 4096, 4096 and 1808.
            byte[] bytes = new byte[4096];
            int n = 0;
            //数据解压并保存到流中  
            MemoryStream ss = new MemoryStream();
            while ((n = gz.Read(bytes, 0, bytes.Length)) != 0)
            {
                ss.Write(bytes, 0, n);
            }
            //创建二进制对象解析器
            IFormatter ser = new BinaryFormatter();
            // Every type named in the stream is resolved through the binder, so files holding
            // other types fail here.
            ser.Binder = new SaveDataSetBinder();
            // Writing left the position at the end, so it is rewound before BinaryFormatter reads
            // from it.
            ss.Position = 0;
            SaveDataSet tss;

            try
            {
                //反序列化操作
                tss = (SaveDataSet)ser.Deserialize(ss);
            }
            catch (Exception ex)
            {
                // The error is shown to the user and then rethrown, so the caller still has to
                // handle it.
                MessageBox.Show(ex.Message);
                throw;
            }
            finally
            {
                ss.Close();
                ss.Dispose();
            }
            fs.Close();
            fs.Dispose();
            gz.Close();
            gz.Dispose();

            return tss;
        }

        /// <summary>
        /// 不进行压缩的反序列化操作
        /// </summary>
        public static SaveDataSet DatasetDeseriallizer(string filename)
        {
            FileStream fs = File.OpenRead(filename);
            fs.Position = 0;
            IFormatter ser = new BinaryFormatter();
            // The same allow-list applies to uncompressed files as to compressed ones.
            ser.Binder = new SaveDataSetBinder();
            SaveDataSet tss;
            try
            {
                //反序列化操作
                tss = (SaveDataSet)ser.Deserialize(fs);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                fs.Close();
                fs.Dispose();
            }
            fs.Close();
            fs.Dispose();

            return tss;
        }

            #endregion

        /// <summary>
        /// 只允许模型文件中的类型：SaveDataSet及DataSet序列化时写入的类型，其他类型不进行反序列化
        /// </summary>
        private sealed class SaveDataSetBinder : SerializationBinder
        {
            /// <summary>
            /// SaveDataSet plus the value types that DataSet serialization writes; every other type
            /// in the stream is rejected.
            /// </summary>
            private static readonly Type[] allowedTypes = { typeof(SaveDataSet), typeof(Version), typeof(SerializationFormat), typeof(SchemaSerializationMode) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // A full display name reduces to its simple name, so version, culture and key
                // token are ignored when matching.
                string assemblySimpleName = new AssemblyName(assemblyName).Name;
                // Both the full type name and the simple assembly name must match an allowed type.
                Type type = allowedTypes.FirstOrDefault(t => t.FullName == typeName && t.Assembly.GetName().Name == assemblySimpleName);
                if (type == null)
                {
                    // Throwing stops deserialization at the first type that is not allowed; the
                    // readers surface it as a SerializationException.
                    throw new SerializationException("模型文件中含有不允许的类型：" + typeName);
                }
                return type;
            }
        }
        }
}
