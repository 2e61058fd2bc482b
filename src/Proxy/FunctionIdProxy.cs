#nullable disable
namespace Autodesk.Revit.Proxy
{
  /// <summary>
  /// Names the native function, with its source file and line, that raised an exception.
  /// </summary>
  internal class FunctionIdProxy
  {
    internal FunctionIdProxy(string file, int line, string function)
    {
      File = file;
      Line = line;
      Function = function;
    }

    internal string File { get; }

    internal int Line { get; }

    internal string Function { get; }
  }
}
