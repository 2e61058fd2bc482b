/*
 * Wraps a native SlabShapeCrease either as an owned pointer, destroyed on disposal, or as a
 * borrowed one reached through a SlabShapeCreaseHandle. Every access goes through getValidObject,
 * which prefers the owned pointer, otherwise resolves the handle, and throws
 * InvalidObjectExceptionProxy when the result is null. Dispose releases the owned object and then
 * the handle; the finalizer deals only with the owned object.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal partial class SlabShapeCreaseProxy : IDisposable
  {
    /// <summary>
    /// Created in every constructor but assigned only for borrowed objects, so it stays empty when
    /// the proxy owns its object.
    /// </summary>
    protected readonly SlabShapeCreaseHandle m_wpRefObject;
    /// <summary>
    /// Non-null only for an owned object; cleared once that object has been destroyed or passed to
    /// the hospice.
    /// </summary>
    protected unsafe global::SlabShapeCrease* m_pOwnedObject;

    internal unsafe SlabShapeCreaseProxy(global::SlabShapeCrease* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_wpRefObject = new SlabShapeCreaseHandle();
      if (owned)
        m_pOwnedObject = @object;
      else
        m_wpRefObject.assign(@object);
    }

    internal unsafe SlabShapeCreaseProxy(global::SlabShapeCrease* @object)
      : this(@object, false)
    {
    }

    ~SlabShapeCreaseProxy()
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
      // On Dispose the object goes through kgw and a 32-byte delete. From the finalizer it is
      // passed to the hospice obtained from kes(kug()) when kug() is non-null, and destroyed
      // directly only when kug() is null and kuf() is true.
      global::SlabShapeCrease* owned = m_pOwnedObject;
      if (owned != null)
      {
        if (disposing)
        {
          global::Module1.kgw(owned);
          global::Module1.delete(owned, 32ul);
        }
        else if (global::Module1.kug() != null)
        {
          global::DiscardedObjectsHospice* hospice = global::Module1.kes(global::Module1.kug());
          global::Module1.jgk(hospice, m_pOwnedObject);
        }
        else if (global::Module1.kuf())
        {
          owned = m_pOwnedObject;
          if (owned != null)
          {
            global::Module1.kgw(owned);
            global::Module1.delete(owned, 32ul);
          }
        }
        // Cleared whichever branch ran, so a later call finds nothing to release.
        m_pOwnedObject = null;
      }
    }

    internal CurveProxy Curve
    {
      get
      {
        // A new CurveProxy is fetched from the editor by crease id on every read; nothing is
        // cached here.
        CurveProxy curve = Editor.getCreaseCurve(CreaseId);
        GC.KeepAlive(this);
        return curve;
      }
    }

    public unsafe bool IsValidObject
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        bool isValid;
        // An owned object counts as valid without any native check; only a borrowed one is asked
        // through the handle.
        if (m_pOwnedObject != null)
          isValid = true;
        else
          isValid = m_wpRefObject.isValid();
        GC.KeepAlive(this);
        return isValid;
      }
    }

    protected unsafe global::SlabShapeCrease* getValidObject()
    {
      global::SlabShapeCrease* result;
      global::SlabShapeCrease* owned = m_pOwnedObject;
      if (owned != null)
        result = owned;
      else
        result = m_wpRefObject.getValidPtr();
      if (result == null)
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APISlabShapeCreaseProxy.cpp", 151, "Autodesk::Revit::Proxy::DB::SlabShapeCreaseProxy::getValidObject"), "Cannot access disposed object of type SlabShapeCrease.");
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe global::SlabShapeCrease* getNativeObjectAsSlabShapeCrease()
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
          // The handle is disposed in a finally, so its link is released even when freeing the
          // owned object throws.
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
