// Plays the host program: makes native objects through the native core's stand-in, wraps them in
// the library's proxies, uses them and destroys what the host owns.
using System;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;

internal static unsafe class Program
{
  private static void Main()
  {
    Console.WriteLine("-- proxy lifetime");
    SSE* hostEditor = Host.NewEditor();
    var owning = new SlabShapeEditorProxy(Host.NewEditor(), true);
    var weak = new SlabShapeEditorProxy(hostEditor);
    Console.WriteLine($"owning proxy valid: {owning.IsValidObject}, weak proxy valid: {weak.IsValidObject}");
    owning.Dispose();
    Module1.kco(hostEditor);
    Module1.delete(hostEditor, 40ul);
    Console.WriteLine($"after Dispose and the host's destroy: owning {owning.IsValidObject}, weak {weak.IsValidObject}");
    try
    {
      _ = owning.IsEnabled;
    }
    catch (InvalidObjectExceptionProxy e)
    {
      Console.WriteLine($"access after Dispose: {e.Message}");
    }
    weak.Dispose();
  }
}
