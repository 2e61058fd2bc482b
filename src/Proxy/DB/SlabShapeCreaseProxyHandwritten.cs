using System;
using Autodesk.Revit.Proxy;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal partial class SlabShapeCreaseProxy
  {
    internal unsafe int CreaseId
    {
      get
      {
        int creaseId = getNativeObjectAsSlabShapeCrease()->Id;
        GC.KeepAlive(this);
        return creaseId;
      }
    }

    /// <summary>
    /// A new proxy over the crease's editor, which it does not own.
    /// </summary>
    internal unsafe SlabShapeEditorProxy Editor
    {
      get
      {
        SlabShapeEditorProxy editor = new SlabShapeEditorProxy(getNativeObjectAsSlabShapeCrease()->Editor);
        GC.KeepAlive(this);
        return editor;
      }
    }
  }
}
