using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("DSImporter")]
[assembly: AssemblyDescription("数字切片导入程序")]
[assembly: AssemblyProduct("DSImporter")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("BackEnd.Tests")]
