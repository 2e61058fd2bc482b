/*
 * Wraps a native SSE, owned or borrowed through a SlabShapeEditorHandle, and exposes its queries
 * and edits. Each operation fetches the native pointer through getNativeObjectAsSSE, which throws
 * once the object is gone, and then calls into Module1. kcq classifies an id, kcx gives the flag
 * that IsEnabled negates and the edits refuse, kcw is called by Enable and ResetSlabShape, and kcr
 * receives an id and an offset. ModifySubElement checks its argument, the kcx flag and the id's
 * type before calling kcr, and turns a non-default Err into an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal class SlabShapeEditorProxy : IDisposable
  {
    protected readonly SlabShapeEditorHandle m_wpRefObject;
    protected unsafe global::SSE* m_pOwnedObject;

    internal unsafe SlabShapeEditorProxy(global::SSE* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_wpRefObject = new SlabShapeEditorHandle();
      if (owned)
        m_pOwnedObject = @object;
      else
        m_wpRefObject.assign(@object);
    }

    internal unsafe SlabShapeEditorProxy(global::SSE* @object)
      : this(@object, false)
    {
    }

    ~SlabShapeEditorProxy()
    {
      Dispose(false);
    }

    private void OnDispose()
    {
      ReleaseUnmanagedResources(true);
    }

    private void OnFinalize()
    {
      ReleaseUnmanagedResources(false);
    }

    internal virtual unsafe void ReleaseUnmanagedResources(
      [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Same release rules as the crease proxy, with kco and a 40-byte delete; a release from the
      // finalizer goes to the hospice through jgp when kug() is non-null.
      global::SSE* owned = m_pOwnedObject;
      if (owned != null)
      {
        if (disposing)
        {
          global::Module1.kco(owned);
          global::Module1.delete(owned, 40ul);
        }
        else if (global::Module1.kug() != null)
        {
          global::DiscardedObjectsHospice* hospice = global::Module1.kes(global::Module1.kug());
          global::Module1.jgp(hospice, m_pOwnedObject);
        }
        else if (global::Module1.kuf())
        {
          owned = m_pOwnedObject;
          if (owned != null)
          {
            global::Module1.kco(owned);
            global::Module1.delete(owned, 40ul);
          }
        }
        // Cleared in every branch that had an owned object, so a repeated call does nothing.
        m_pOwnedObject = null;
      }
    }

    /// <summary>
    /// kcq classifies vertex and crease ids alike, so any crease kind falls to the default. For
    /// example, an id that kcq reports as BoundaryCrease maps to SlabShapeVertexTypeProxy.Invalid.
    /// </summary>
    internal unsafe SlabShapeVertexTypeProxy getVertexType(int vertexId)
    {
      // KeepAlive after the native call keeps the proxy reachable until kcq returns, so its
      // finalizer cannot release an owned SSE mid-call.
      global::SSE.EntityType entityType = global::Module1.kcq(getNativeObjectAsSSE(), vertexId);
      GC.KeepAlive(this);
      switch (entityType)
      {
        case global::SSE.EntityType.CornerVertex:
          return SlabShapeVertexTypeProxy.Corner;
        case global::SSE.EntityType.EdgeVertex:
          return SlabShapeVertexTypeProxy.Edge;
        case global::SSE.EntityType.InteriorVertex:
          return SlabShapeVertexTypeProxy.Interior;
        default:
          return SlabShapeVertexTypeProxy.Invalid;
      }
    }

    /// <summary>
    /// The mirror of getVertexType, except that OtherCrease maps to Unknown rather than Invalid;
    /// only vertex kinds and unlisted values become Invalid.
    /// </summary>
    internal unsafe SlabShapeCreaseTypeProxy getCreaseType(int creaseId)
    {
      global::SSE.EntityType entityType = global::Module1.kcq(getNativeObjectAsSSE(), creaseId);
      GC.KeepAlive(this);
      switch (entityType)
      {
        case global::SSE.EntityType.UserDrawnCrease:
          return SlabShapeCreaseTypeProxy.UserDrawn;
        case global::SSE.EntityType.BoundaryCrease:
          return SlabShapeCreaseTypeProxy.Boundary;
        case global::SSE.EntityType.OtherCrease:
          return SlabShapeCreaseTypeProxy.Unknown;
        default:
          return SlabShapeCreaseTypeProxy.Invalid;
      }
    }

    internal unsafe bool IsEnabled
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        bool isEnabled = !global::Module1.kcx(getNativeObjectAsSSE());
        GC.KeepAlive(this);
        return isEnabled;
      }
    }

    internal unsafe void Enable()
    {
      // kcw is called only while kcx reports true, so Enable on an enabled editor makes no kcw
      // call; kcw's Err result is ignored here, unlike in ResetSlabShape.
      if (global::Module1.kcx(getNativeObjectAsSSE()))
        global::Module1.kcw(getNativeObjectAsSSE(), false);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Checks run in a fixed order: null before crease.CreaseId is read, the kcx flag before the id
    /// is classified, and the type before kcr. Every failure throws first, so kcr is never called
    /// on rejected input.
    /// </summary>
    internal unsafe void ModifySubElement(SlabShapeCreaseProxy crease, double offset)
    {
      if (null == crease)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 134, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input crease should not be null!");
      if (global::Module1.kcx(getNativeObjectAsSSE()))
        throw new InvalidOperationExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 138, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
      if (SlabShapeCreaseTypeProxy.Invalid == getCreaseType(crease.CreaseId))
        throw new ArgumentExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 142, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input crease is invalid.", string.Empty);
      // default(Err) is the only result treated as success; anything else from kcr becomes an
      // InvalidOperationExceptionProxy with an empty message.
      if (default(global::Err) != global::Module1.kcr(getNativeObjectAsSSE(), crease.CreaseId, offset, true))
        throw new InvalidOperationExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 146, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Same checks and order as the crease overload, with getVertexType deciding validity and kcr
    /// receiving the vertex id.
    /// </summary>
    internal unsafe void ModifySubElement(SlabShapeVertexProxy vertex, double offset)
    {
      if (null == vertex)
        throw new ArgumentNullExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 112, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input vertex should not be null.");
      if (global::Module1.kcx(getNativeObjectAsSSE()))
        throw new InvalidOperationExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 116, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
      if (SlabShapeVertexTypeProxy.Invalid == getVertexType(vertex.VertexId))
        throw new ArgumentExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 121, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), "The input vertex is invalid", string.Empty);
      if (default(global::Err) != global::Module1.kcr(getNativeObjectAsSSE(), vertex.VertexId, offset, true))
        throw new InvalidOperationExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 126, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ModifySubElement"), string.Empty);
      GC.KeepAlive(this);
    }

    internal unsafe void ResetSlabShape()
    {
      // kcw is called with true here and a non-default Err is raised, whereas Enable passes false
      // and discards the result.
      if (default(global::Err) != global::Module1.kcw(getNativeObjectAsSSE(), true))
        throw new InvalidOperationExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\Source\\APISlabShapeEditorProxyHandwritten.cpp", 154, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::ResetSlabShape"), string.Empty);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// A new native curve, owned by the returned proxy: the line between the crease's two end
    /// vertices as they stand now.
    /// </summary>
    internal unsafe CurveProxy getCreaseCurve(int creaseId)
    {
      // getNativeObjectAsSSE runs first, so a disposed editor throws before any curve is made;
      // each call returns a fresh CurveProxy.
      CurveProxy curve = new CurveProxy(global::Module1.getCreaseCurve(getNativeObjectAsSSE(), creaseId));
      GC.KeepAlive(this);
      return curve;
    }

    private unsafe global::SSE.EntityType getEntityType(int entityId)
    {
      global::SSE.EntityType entityType = global::Module1.kcq(getNativeObjectAsSSE(), entityId);
      GC.KeepAlive(this);
      return entityType;
    }

    public unsafe bool IsValidObject
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        bool isValid;
        if (m_pOwnedObject != null)
          isValid = true;
        else
          isValid = m_wpRefObject.isValid();
        GC.KeepAlive(this);
        return isValid;
      }
    }

    protected unsafe global::SSE* getValidObject()
    {
      global::SSE* result;
      global::SSE* owned = m_pOwnedObject;
      // The owned pointer wins; the handle is consulted only for borrowed objects, and a null
      // result from either path becomes InvalidObjectExceptionProxy.
      if (owned != null)
        result = owned;
      else
        result = m_wpRefObject.getValidPtr();
      if (result == null)
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APISlabShapeEditorProxy.cpp", 194, "Autodesk::Revit::Proxy::DB::SlabShapeEditorProxy::getValidObject"), "Cannot access disposed object of type SSE.");
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe global::SSE* getNativeObjectAsSSE()
    {
      return getValidObject();
    }

    protected virtual void Dispose(
      [MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          OnDispose();
        }
        finally
        {
          // Handle disposal sits in the finally, so the link is released even if kco or delete
          // throws.
          m_wpRefObject.Dispose();
        }
      }
      else
      {
        OnFinalize();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
