/*
 * Teigha asks the host to resolve files that a drawing refers to; the path as given is tried
 * first, then the program's base directory.
 */
using System;
using System.IO;
using Teigha.DatabaseServices;

namespace ReadAutoCAD
{
    /// <summary>
    /// 本程序的宿主服务：查找图纸引用的文件（如打印样式表）
    /// </summary>
    public class AppHostServices : HostApplicationServices
    {
        /// <summary>
        /// 按给定路径查找文件，找不到时在程序目录下查找；都找不到时返回空字符串
        /// </summary>
        public override string FindFile(string fileName, Database database, FindFileHint hint)
        {
            if (File.Exists(fileName))
                return fileName;
            // Only the file-name part is kept, so a reference to dir\a.ctb is looked for as a.ctb
            // beside the program.
            string inProgramFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(fileName));
            return File.Exists(inProgramFolder) ? inProgramFolder : string.Empty;
        }
    }
}
