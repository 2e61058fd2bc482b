/*
 * Four handle classes each keep one native link that refers to a native object without owning it.
 * They differ only in the object type and in the call that releases the link (idb, ida, icz or
 * jbk). A proxy creates a handle, calls assign with a borrowed pointer, resolves it through
 * getValidPtr or isValid on each access, and disposes the handle when the proxy is disposed.
 * m_weakPtr is the only state: it is null before assign, after a null allocation and after
 * release, so a second Dispose finds nothing to release.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit
{
  internal class SlabShapeCreaseHandle : IDisposable
  {
    /// <summary>
    /// The handle frees this link but never the object it refers to; it stays null until assign
    /// stores a link.
    /// </summary>
    private unsafe global::SlabShapeCreaseLink* m_weakPtr;

    private unsafe void deleteWeakPointer()
    {
      // The finally clears the field even if idb throws, so the same link is never passed to idb
      // twice.
      try
      {
        global::SlabShapeCreaseLink* link = m_weakPtr;
        if (link != null)
          global::Module1.idb(link, 1u);
      }
      finally
      {
        m_weakPtr = null;
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      deleteWeakPointer();
    }

    /// <summary>
    /// Dispose(true) releases the link; SuppressFinalize then stops any finalizer a subclass
    /// declares from running the release again.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      // KeepAlive keeps this handle reachable until the release has finished with m_weakPtr.
      GC.KeepAlive(this);
    }

    internal unsafe SlabShapeCreaseHandle()
    {
      m_weakPtr = null;
    }

    internal unsafe void assign(global::SlabShapeCrease* pObject)
    {
      // Releasing first means a reassigned handle holds only the newest link, and the old one is
      // not left behind.
      deleteWeakPointer();
      global::SlabShapeCreaseLink* link = (global::SlabShapeCreaseLink*)global::Module1.@new(8ul);
      bool constructed = false;
      global::SlabShapeCreaseLink* result;
      try
      {
        if (link != null)
        {
          // jyr is applied only to a non-null object; a null pObject still gets a link, bound to a
          // null referenceable.
          global::ReferenceableClass* referenceable = pObject != null
            ? global::Module1.jyr((global::ReferenceableClass*)pObject)
            : null;
          global::Module1.jys((global::ProxyLink*)link, referenceable);
          result = link;
        }
        else
        {
          // Only reached when the 8-byte allocation returned null; no link exists and m_weakPtr
          // ends up null.
          result = null;
        }
        constructed = true;
      }
      finally
      {
        // If jyr or jys throws, constructed is still false, so the new block goes back to delete
        // and the exception propagates with m_weakPtr still null from deleteWeakPointer.
        if (!constructed)
          global::Module1.delete(link, 8ul);
      }
      // Written only after construction finished, so the field never holds a half-built link.
      m_weakPtr = result;
      GC.KeepAlive(this);
    }

    internal unsafe global::SlabShapeCrease* getValidPtr()
    {
      // Nothing is cached: jyq resolves the link on every call, between validateManagedInstance on
      // the link and validateNativeInstance on the result.
      global::Module1.validateManagedInstance(m_weakPtr);
      global::SlabShapeCrease* pointer = (global::SlabShapeCrease*)global::Module1.jyq((global::ProxyLink*)m_weakPtr);
      global::Module1.validateNativeInstance(pointer);
      GC.KeepAlive(this);
      return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid()
    {
      // True exactly when jyq resolves the link to a non-null object; no validation call is made,
      // so this can be asked before getValidPtr.
      bool isValid = global::Module1.jyq((global::ProxyLink*)m_weakPtr) != null;
      GC.KeepAlive(this);
      return isValid;
    }
  }

  /// <summary>
  /// Same steps as SlabShapeCreaseHandle for SlabShapeVertex objects, with ida releasing the link.
  /// </summary>
  internal class SlabShapeVertexHandle : IDisposable
  {
    private unsafe global::SlabShapeVertexLink* m_weakPtr;

    private unsafe void deleteWeakPointer()
    {
      try
      {
        // As in the crease handle, the finally clears the field so ida never sees this link twice.
        global::SlabShapeVertexLink* link = m_weakPtr;
        if (link != null)
          global::Module1.ida(link, 1u);
      }
      finally
      {
        m_weakPtr = null;
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      deleteWeakPointer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    internal unsafe SlabShapeVertexHandle()
    {
      m_weakPtr = null;
    }

    internal unsafe void assign(global::SlabShapeVertex* pObject)
    {
      deleteWeakPointer();
      global::SlabShapeVertexLink* link = (global::SlabShapeVertexLink*)global::Module1.@new(8ul);
      bool constructed = false;
      global::SlabShapeVertexLink* result;
      try
      {
        if (link != null)
        {
          global::ReferenceableClass* referenceable = pObject != null
            ? global::Module1.jyr((global::ReferenceableClass*)pObject)
            : null;
          global::Module1.jys((global::ProxyLink*)link, referenceable);
          result = link;
        }
        else
        {
          result = null;
        }
        constructed = true;
      }
      finally
      {
        if (!constructed)
          global::Module1.delete(link, 8ul);
      }
      m_weakPtr = result;
      GC.KeepAlive(this);
    }

    internal unsafe global::SlabShapeVertex* getValidPtr()
    {
      global::Module1.validateManagedInstance(m_weakPtr);
      global::SlabShapeVertex* pointer = (global::SlabShapeVertex*)global::Module1.jyq((global::ProxyLink*)m_weakPtr);
      global::Module1.validateNativeInstance(pointer);
      GC.KeepAlive(this);
      return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid()
    {
      bool isValid = global::Module1.jyq((global::ProxyLink*)m_weakPtr) != null;
      GC.KeepAlive(this);
      return isValid;
    }
  }

  /// <summary>
  /// Same steps for SSE objects; icz releases the link and getValidPtr returns the object as SSE*.
  /// </summary>
  internal class SlabShapeEditorHandle : IDisposable
  {
    private unsafe global::SlabShapeEditorLink* m_weakPtr;

    private unsafe void deleteWeakPointer()
    {
      try
      {
        global::SlabShapeEditorLink* link = m_weakPtr;
        if (link != null)
          global::Module1.icz(link, 1u);
      }
      finally
      {
        m_weakPtr = null;
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      deleteWeakPointer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    internal unsafe SlabShapeEditorHandle()
    {
      m_weakPtr = null;
    }

    internal unsafe void assign(global::SSE* pObject)
    {
      deleteWeakPointer();
      global::SlabShapeEditorLink* link = (global::SlabShapeEditorLink*)global::Module1.@new(8ul);
      bool constructed = false;
      global::SlabShapeEditorLink* result;
      try
      {
        if (link != null)
        {
          global::ReferenceableClass* referenceable = pObject != null
            ? global::Module1.jyr((global::ReferenceableClass*)pObject)
            : null;
          global::Module1.jys((global::ProxyLink*)link, referenceable);
          result = link;
        }
        else
        {
          result = null;
        }
        constructed = true;
      }
      finally
      {
        // A throwing jyr or jys frees the 8-byte block here, as in the other handles.
        if (!constructed)
          global::Module1.delete(link, 8ul);
      }
      m_weakPtr = result;
      GC.KeepAlive(this);
    }

    internal unsafe global::SSE* getValidPtr()
    {
      global::Module1.validateManagedInstance(m_weakPtr);
      global::SSE* pointer = (global::SSE*)global::Module1.jyq((global::ProxyLink*)m_weakPtr);
      global::Module1.validateNativeInstance(pointer);
      GC.KeepAlive(this);
      return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid()
    {
      bool isValid = global::Module1.jyq((global::ProxyLink*)m_weakPtr) != null;
      GC.KeepAlive(this);
      return isValid;
    }
  }

  /// <summary>
  /// Weak link to an analytical properties cell; disposal clears the pointer even if freeing the
  /// link throws.
  /// </summary>
  internal class AnalyticalPropertiesHandle : IDisposable
  {
    private unsafe global::AnalyticalPropertiesLink* m_weakPtr;

    private unsafe void deleteWeakPointer()
    {
      try
      {
        global::AnalyticalPropertiesLink* link = m_weakPtr;
        // jbk releases this link type; the remaining members repeat the SlabShapeCreaseHandle
        // steps for AnalyticalPropertiesCell objects.
        if (link != null)
          global::Module1.jbk(link, 1u);
      }
      finally
      {
        m_weakPtr = null;
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      deleteWeakPointer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    internal unsafe AnalyticalPropertiesHandle()
    {
      m_weakPtr = null;
    }

    internal unsafe void assign(global::AnalyticalPropertiesCell* pObject)
    {
      deleteWeakPointer();
      global::AnalyticalPropertiesLink* link = (global::AnalyticalPropertiesLink*)global::Module1.@new(8ul);
      bool constructed = false;
      global::AnalyticalPropertiesLink* result;
      try
      {
        if (link != null)
        {
          global::ReferenceableClass* referenceable = pObject != null
            ? global::Module1.jyr((global::ReferenceableClass*)pObject)
            : null;
          global::Module1.jys((global::ProxyLink*)link, referenceable);
          result = link;
        }
        else
        {
          result = null;
        }
        constructed = true;
      }
      finally
      {
        if (!constructed)
          global::Module1.delete(link, 8ul);
      }
      m_weakPtr = result;
      GC.KeepAlive(this);
    }

    internal unsafe global::AnalyticalPropertiesCell* getValidPtr()
    {
      global::Module1.validateManagedInstance(m_weakPtr);
      global::AnalyticalPropertiesCell* pointer = (global::AnalyticalPropertiesCell*)global::Module1.jyq((global::ProxyLink*)m_weakPtr);
      global::Module1.validateNativeInstance(pointer);
      GC.KeepAlive(this);
      return pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe bool isValid()
    {
      bool isValid = global::Module1.jyq((global::ProxyLink*)m_weakPtr) != null;
      GC.KeepAlive(this);
      return isValid;
    }
  }
}
