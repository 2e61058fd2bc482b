// Plain stand-in for the host program's native core: the native types that the proxy library
// names. Every native object starts with its ReferenceableClass part, as Module1 expects.

/// <summary>The part of a native object that weak links refer to.</summary>
public struct ReferenceableClass
{
  /// <summary>Unique for each object's lifetime, never reused; 0 is no object.</summary>
  public long Serial;
}

/// <summary>An 8-byte weak link: the serial of its target, or 0.</summary>
public struct ProxyLink
{
  public long Target;
}

public struct SlabShapeCreaseLink { public ProxyLink Link; }
public struct SlabShapeVertexLink { public ProxyLink Link; }
public struct SlabShapeEditorLink { public ProxyLink Link; }
public struct AnalyticalPropertiesLink { public ProxyLink Link; }

/// <summary>A slab shape editor; its vertices and creases live in Module1, keyed by its serial.</summary>
public struct SSE
{
  public ReferenceableClass Referenceable;

  public enum EntityType
  {
    Invalid,
    CornerVertex,
    EdgeVertex,
    InteriorVertex,
    UserDrawnCrease,
    BoundaryCrease,
    OtherCrease,
  }
}

/// <summary>A crease of an editor, by its id there.</summary>
public unsafe struct SlabShapeCrease
{
  public ReferenceableClass Referenceable;
  public SSE* Editor;
  public int Id;
}

/// <summary>A vertex of an editor, by its id there.</summary>
public unsafe struct SlabShapeVertex
{
  public ReferenceableClass Referenceable;
  public SSE* Editor;
  public int Id;
}

public struct AnalyticalPropertiesCell { public ReferenceableClass Referenceable; }
public struct HostObj { public ReferenceableClass Referenceable; }
public struct CeilingAndFloor { public HostObj HostObj; }
public struct Ceiling { public CeilingAndFloor CeilingAndFloor; }
public struct SweepHostAttr { public ReferenceableClass Referenceable; }
public struct EdgeSlabAttr { public SweepHostAttr SweepHostAttr; }

public struct XYZ { public double X, Y, Z; }

/// <summary>A line between two points.</summary>
public struct Curve { public XYZ Start, End; }

/// <summary>A native error code; default(Err) is success.</summary>
public readonly record struct Err(int Code);

public struct DiscardedObjectsHospice { }

/// <summary>The running host application.</summary>
public struct Application { public DiscardedObjectsHospice Hospice; }
