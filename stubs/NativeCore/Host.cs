// Plain stand-in for the host program's side of the native core: what the example and the tests
// call in the host's place to make native objects, look at them and set the host's settings.
using System;

public static unsafe class Host
{
  /// <summary>Whether Module1.kug() answers with a running application (and its hospice).</summary>
  public static bool ApplicationRunning
  {
    set
    {
      if (value && Module1.s_application == null)
        Module1.s_application = (Application*)Module1.@new((ulong)sizeof(Application));
      else if (!value && Module1.s_application != null)
      {
        Module1.kep(Module1.s_application);
        Module1.s_application = null;
      }
    }
  }

  /// <summary>The setting that Module1.kuf() reads.</summary>
  public static bool FinalizerMayDestroy
  {
    set => Module1.s_finalizerMayDestroy = value;
  }

  /// <summary>Destroys everything queued in the running application's hospice.</summary>
  public static void EmptyHospice()
  {
    var queue = Module1.Hospice(Module1.kes(Module1.kug()));
    while (queue.TryDequeue(out Action destroy))
      destroy();
  }

  /// <summary>Whether a native object is made and not destroyed yet.</summary>
  public static bool IsAlive(void* obj) => Module1.IsAlive(obj);

  /// <summary>A new editor with no vertices or creases, editing disabled.</summary>
  public static SSE* NewEditor() => Module1.NewEditor();

  /// <summary>Adds a vertex of the given kind; returns its id.</summary>
  public static int AddVertex(SSE* sse, SSE.EntityType kind, double x, double y, double z) =>
    Add(sse, new Module1.Entity { Type = kind, Point = new XYZ { X = x, Y = y, Z = z } });

  /// <summary>Adds a crease of the given kind between two vertices; returns its id.</summary>
  public static int AddCrease(SSE* sse, SSE.EntityType kind, int start, int end) =>
    Add(sse, new Module1.Entity { Type = kind, Start = start, End = end });

  private static int Add(SSE* sse, Module1.Entity entity)
  {
    var entities = Module1.Entities(sse);
    entities.Add(entity);
    return entities.Count - 1;
  }

  /// <summary>A vertex's elevation as it stands now.</summary>
  public static double Elevation(SSE* sse, int vertexId) => Module1.Position(sse, vertexId).Z;

  public static SlabShapeVertex* NewVertex(SSE* sse, int id)
  {
    SlabShapeVertex* vertex = Module1.Create<SlabShapeVertex>(32ul);
    vertex->Editor = sse;
    vertex->Id = id;
    return vertex;
  }

  public static SlabShapeCrease* NewCrease(SSE* sse, int id)
  {
    SlabShapeCrease* crease = Module1.Create<SlabShapeCrease>(32ul);
    crease->Editor = sse;
    crease->Id = id;
    return crease;
  }

  public static Ceiling* NewCeiling() => Module1.Create<Ceiling>((ulong)sizeof(Ceiling));

  public static CeilingAndFloor* NewFloor() => Module1.Create<CeilingAndFloor>((ulong)sizeof(CeilingAndFloor));

  public static EdgeSlabAttr* NewSlabEdgeType() => Module1.Create<EdgeSlabAttr>((ulong)sizeof(EdgeSlabAttr));

  public static AnalyticalPropertiesCell* NewAnalyticalPropertiesCell() =>
    Module1.Create<AnalyticalPropertiesCell>((ulong)sizeof(AnalyticalPropertiesCell));
}
