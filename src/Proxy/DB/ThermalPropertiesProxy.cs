/*
 * Wraps a native AnalyticalPropertiesCell for an APIObjectProxy, held either as an owned pointer
 * or borrowed through an AnalyticalPropertiesHandle. getValidObject resolves whichever is present
 * and throws InvalidObjectExceptionProxy on null. Disposal releases the owned cell, then runs the
 * base Dispose, then releases the handle; the Dispose(false) path releases the owned cell and then
 * calls the base.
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
  internal class ThermalPropertiesProxy : APIObjectProxy
  {
    protected readonly AnalyticalPropertiesHandle m_wpRefObject;
    protected unsafe global::AnalyticalPropertiesCell* m_pOwnedObject;

    internal unsafe ThermalPropertiesProxy(global::AnalyticalPropertiesCell* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
    {
      m_wpRefObject = new AnalyticalPropertiesHandle();
      if (owned)
        m_pOwnedObject = @object;
      else
        m_wpRefObject.assign(@object);
    }

    internal unsafe ThermalPropertiesProxy(global::AnalyticalPropertiesCell* @object)
      : this(@object, false)
    {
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
      // Unlike the slab shape proxies, an owned cell is destroyed with kue then kep rather than a
      // sized delete. On the Dispose(false) path it goes to the hospice through jcp when kug() is
      // non-null, and is destroyed directly only when kug() is null and kuf() is true.
      global::AnalyticalPropertiesCell* owned = m_pOwnedObject;
      if (owned != null)
      {
        if (disposing)
        {
          global::Module1.kue(owned);
          global::Module1.kep(owned);
        }
        else if (global::Module1.kug() != null)
        {
          global::DiscardedObjectsHospice* hospice = global::Module1.kes(global::Module1.kug());
          global::Module1.jcp(hospice, m_pOwnedObject);
        }
        else if (global::Module1.kuf())
        {
          owned = m_pOwnedObject;
          if (owned != null)
          {
            global::Module1.kue(owned);
            global::Module1.kep(owned);
          }
        }
        m_pOwnedObject = null;
      }
    }

    public unsafe bool IsValidObject
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        bool isValid;
        // An owned cell counts as valid without a native check; a borrowed one is valid while jyq
        // still resolves its link.
        if (m_pOwnedObject != null)
          isValid = true;
        else
          isValid = m_wpRefObject.isValid();
        GC.KeepAlive(this);
        return isValid;
      }
    }

    protected unsafe global::AnalyticalPropertiesCell* getValidObject()
    {
      global::AnalyticalPropertiesCell* result;
      global::AnalyticalPropertiesCell* owned = m_pOwnedObject;
      if (owned != null)
        result = owned;
      else
        result = m_wpRefObject.getValidPtr();
      if (result == null)
        throw new InvalidObjectExceptionProxy(new FunctionIdProxy("F:\\Ship\\2025_px64\\Source\\HostObj\\HostObjDBAPI\\gensrc\\APIAnalyticalPropertiesCellProxy.cpp", 195, "Autodesk::Revit::Proxy::DB::ThermalPropertiesProxy::getValidObject"), "Cannot access disposed object of type AnalyticalPropertiesCell.");
      GC.KeepAlive(this);
      return result;
    }

    internal unsafe global::AnalyticalPropertiesCell* getNativeObjectAsAnalyticalPropertiesCell()
    {
      return getValidObject();
    }

    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          OnDispose();
        }
        finally
        {
          // The nested finally blocks make each of the three steps run even when the one before it
          // throws: owned release, base disposal, then the handle.
          try
          {
            base.Dispose(true);
          }
          finally
          {
            m_wpRefObject.Dispose();
          }
        }
      }
      else
      {
        try
        {
          OnFinalize();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }
  }
}
