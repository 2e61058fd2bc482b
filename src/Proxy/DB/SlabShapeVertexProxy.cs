/*
 * Wraps a native SlabShapeVertex, held either as an owned pointer or through a
 * SlabShapeVertexHandle for a borrowed one, and exposes its id. getValidObject prefers the owned
 * pointer, otherwise resolves the handle, and throws InvalidObjectExceptionProxy when the result
 * is null; every member reaches the native object that way. Dispose frees the owned vertex and
 * then the handle, while the finalizer deals only with the owned vertex.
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
  internal class SlabShapeVertexProxy : IDisposable
  {
    protected readonly SlabShapeVertexHandle m_wpRefObject;
    protected unsafe global::SlabShapeVertex* m_pOwnedObject;

    internal unsafe SlabShapeVertexProxy(global::SlabShapeVertex* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_wpRefObject = new SlabShapeVertexHandle();
      // With owned true the handle is never assigned, so IsValidObject and getValidObject rely on
      // m_pOwnedObject alone.
      if (owned)
        m_pOwnedObject = @object;
      else
        m_wpRefObject.assign(@object);
    }

    internal unsafe SlabShapeVertexProxy(global::SlabShapeVertex* @object)
      : this(@object, false)
    {
    }

    ~SlabShapeVertexProxy()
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
      // On Dispose the vertex goes through kgy and a 32-byte delete. From the finalizer it is
      // passed to the hospice through jgv when kug() is non-null, or destroyed directly when kug()
      // is null and kuf() is true.
      global::SlabShapeVertex* owned = m_pOwnedObject;
      if (owned != null)
      {
        if (disposing)
        {
          global::Module1.kgy(owned);
          global::Module1.delete(owned, 32ul);
        }
        else if (global::Module1.kug() != null)
        {
          global::DiscardedObjectsHospice* hospice = global::Module1.kes(global::Module1.kug());
          global::Module1.jgv(hospice, m_pOwnedObject);
        }
        else if (global::Module1.kuf())
        {
          owned = m_pOwnedObject;
          if (owned != null)
          {
            global::Module1.kgy(owned);
            global::Module1.delete(owned, 32ul);
          }
        }
        m_pOwnedObject = null;
      }
    }

    internal unsafe int VertexId
    {
      get
      {
        // Read straight from the native Id field after validation, so a disposed proxy throws
        // instead of returning a stale id; the editor's ModifySubElement passes this value to
        // getVertexType and kcr.
        int vertexId = getNativeObjectAsSlabShapeVertex()->Id;
        GC.KeepAlive(this);
        return vertexId;
      }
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

    protected unsafe global::SlabShapeVertex* getValidObject()
    {
      global::SlabShapeVertex* result;
      global::SlabShapeVertex* owned = m_pOwnedObject;
      if (owned != null)
        result = owned;
      else
        result = m_wpRefObject.getValidPtr();
      if (result == null)
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APISlabShapeVertexProxy.cpp", 151, "Autodesk::Revit::Proxy::DB::SlabShapeVertexProxy::getValidObject"), "Cannot access disposed object of type SlabShapeVertex.");
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe global::SlabShapeVertex* getNativeObjectAsSlabShapeVertex()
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
          // In a finally so the handle's link is freed even if kgy or delete throws.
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
