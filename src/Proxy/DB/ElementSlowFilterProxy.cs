using Autodesk.Revit.Proxy;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  /// <summary>
  /// Disposable base of the slow element filters; it holds no native state.
  /// </summary>
  internal class ElementSlowFilterProxy : APIObjectProxy
  {
  }
}
