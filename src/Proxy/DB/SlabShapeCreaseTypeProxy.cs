/*
 * Slab shape crease kinds, plus Invalid, as proxies report them.
 */
#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal enum SlabShapeCreaseTypeProxy
  {
    UserDrawn,
    Boundary,
    Unknown,
    Invalid,
  }
}
