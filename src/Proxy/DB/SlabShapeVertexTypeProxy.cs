/*
 * Slab shape vertex kinds, plus Invalid, as proxies report them.
 */
#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal enum SlabShapeVertexTypeProxy
  {
    Corner,
    Edge,
    Interior,
    Invalid,
  }
}
