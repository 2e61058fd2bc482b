/*
 * Presents a native EdgeSlabAttr as a HostedSweepTypeProxy by casting its pointer to
 * SweepHostAttr*; the owned flag is forwarded unchanged, and the one-argument constructor forwards
 * none.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.CompilerServices;
using Autodesk.Revit;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.Exceptions;

#nullable disable
namespace Autodesk.Revit.Proxy.DB
{
  internal class SlabEdgeTypeProxy : HostedSweepTypeProxy
  {
    internal unsafe SlabEdgeTypeProxy(global::EdgeSlabAttr* @object, [MarshalAs(UnmanagedType.U1)] bool owned)
      : base((global::SweepHostAttr*)@object, owned)
    {
    }

    internal unsafe SlabEdgeTypeProxy(global::EdgeSlabAttr* @object)
      : base((global::SweepHostAttr*)@object)
    {
    }
  }
}
