// Plain stand-in for the host program's native core: the calls that the proxy library makes, with
// their names as the library writes them, doing the work in managed memory. It is not the host's
// code; Host.cs adds the calls that the example and the tests make in the host's place.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

public static unsafe class Module1
{
  /// <summary>Every block from @new that is not freed yet, with its size.</summary>
  private static readonly ConcurrentDictionary<IntPtr, ulong> s_blocks = new();
  /// <summary>Every native object that lives now, by its serial.</summary>
  private static readonly ConcurrentDictionary<long, IntPtr> s_live = new();
  private static long s_lastSerial;
  private static readonly ConcurrentDictionary<long, EditorState> s_editors = new();
  private static readonly ConcurrentDictionary<IntPtr, ConcurrentQueue<Action>> s_hospices = new();
  internal static Application* s_application;
  internal static bool s_finalizerMayDestroy;

  /// <summary>An editor's vertices and creases, by id, and whether editing is disabled.</summary>
  private sealed class EditorState
  {
    internal bool Disabled = true;
    internal readonly List<Entity> Entities = new();
  }

  /// <summary>A vertex (its point and the elevation change made to it) or a crease (its ends).</summary>
  internal sealed class Entity
  {
    internal SSE.EntityType Type;
    internal XYZ Point;
    internal double Offset;
    internal int Start, End;
  }

  public static void* @new(ulong size)
  {
    void* block = NativeMemory.AllocZeroed((nuint)size);
    s_blocks[(IntPtr)block] = size;
    return block;
  }

  public static void delete(void* block, ulong size)
  {
    if (block != null && (!s_blocks.TryGetValue((IntPtr)block, out ulong allocated) || allocated != size))
      throw new InvalidOperationException($"delete of {size} bytes that are not a live block of that size");
    kep(block);
  }

  public static void kep(void* block)
  {
    if (block == null)
      return;
    if (!s_blocks.TryRemove((IntPtr)block, out _))
      throw new InvalidOperationException("free of a block that is not live");
    NativeMemory.Free(block);
  }

  internal static T* Create<T>(ulong size) where T : unmanaged
  {
    T* obj = (T*)@new(size);
    long serial = Interlocked.Increment(ref s_lastSerial);
    ((ReferenceableClass*)obj)->Serial = serial;
    s_live[serial] = (IntPtr)obj;
    return obj;
  }

  internal static bool IsAlive(void* obj) => s_live.Values.Contains((IntPtr)obj);

  private static void Destroy(void* obj)
  {
    if (!IsAlive(obj) || !s_live.TryRemove(((ReferenceableClass*)obj)->Serial, out _))
      throw new InvalidOperationException("destroy of an object that does not live");
  }

  public static void kgw(SlabShapeCrease* crease) => Destroy(crease);

  public static void kgy(SlabShapeVertex* vertex) => Destroy(vertex);

  public static void kue(AnalyticalPropertiesCell* cell) => Destroy(cell);

  public static void destroyHostObj(HostObj* obj) => Destroy(obj);

  public static void destroySweepHostAttr(SweepHostAttr* attr) => Destroy(attr);

  public static void kco(SSE* sse)
  {
    Destroy(sse);
    s_editors.TryRemove(sse->Referenceable.Serial, out _);
  }

  public static ReferenceableClass* jyr(ReferenceableClass* obj) => obj;

  public static void jys(ProxyLink* link, ReferenceableClass* target) =>
    link->Target = target != null ? target->Serial : 0;

  public static ReferenceableClass* jyq(ProxyLink* link) =>
    link != null && s_live.TryGetValue(link->Target, out IntPtr target) ? (ReferenceableClass*)target : null;

  private static void DestroyLink(ProxyLink* link, uint flags)
  {
    link->Target = 0;
    if ((flags & 1u) != 0)
      delete(link, 8ul);
  }

  public static void idb(SlabShapeCreaseLink* link, uint flags) => DestroyLink(&link->Link, flags);

  public static void ida(SlabShapeVertexLink* link, uint flags) => DestroyLink(&link->Link, flags);

  public static void icz(SlabShapeEditorLink* link, uint flags) => DestroyLink(&link->Link, flags);

  public static void jbk(AnalyticalPropertiesLink* link, uint flags) => DestroyLink(&link->Link, flags);

  /// <summary>Null passes; anything else must be a live block.</summary>
  public static void validateManagedInstance(void* instance)
  {
    if (instance != null && !s_blocks.ContainsKey((IntPtr)instance))
      throw new InvalidOperationException("not a live native instance");
  }

  public static void validateNativeInstance(void* instance) => validateManagedInstance(instance);

  public static Application* kug() => s_application;

  public static DiscardedObjectsHospice* kes(Application* application) => &application->Hospice;

  public static bool kuf() => s_finalizerMayDestroy;

  internal static ConcurrentQueue<Action> Hospice(DiscardedObjectsHospice* hospice) =>
    s_hospices.GetOrAdd((IntPtr)hospice, _ => new ConcurrentQueue<Action>());

  public static void jgk(DiscardedObjectsHospice* hospice, SlabShapeCrease* crease) =>
    Hospice(hospice).Enqueue(() => { kgw(crease); delete(crease, 32ul); });

  public static void jgv(DiscardedObjectsHospice* hospice, SlabShapeVertex* vertex) =>
    Hospice(hospice).Enqueue(() => { kgy(vertex); delete(vertex, 32ul); });

  public static void jgp(DiscardedObjectsHospice* hospice, SSE* sse) =>
    Hospice(hospice).Enqueue(() => { kco(sse); delete(sse, 40ul); });

  public static void jcp(DiscardedObjectsHospice* hospice, AnalyticalPropertiesCell* cell) =>
    Hospice(hospice).Enqueue(() => { kue(cell); kep(cell); });

  private static EditorState Editor(SSE* sse) => s_editors[sse->Referenceable.Serial];

  internal static List<Entity> Entities(SSE* sse) => Editor(sse).Entities;

  private static Entity Find(SSE* sse, int id)
  {
    List<Entity> entities = Entities(sse);
    return id >= 0 && id < entities.Count ? entities[id] : null;
  }

  private static bool IsCrease(SSE.EntityType type) => type >= SSE.EntityType.UserDrawnCrease;

  public static SSE.EntityType kcq(SSE* sse, int id) => Find(sse, id)?.Type ?? SSE.EntityType.Invalid;

  /// <summary>True while editing is disabled.</summary>
  public static bool kcx(SSE* sse) => Editor(sse).Disabled;

  /// <summary>Sets the disabled flag; disabling drops every elevation change.</summary>
  public static Err kcw(SSE* sse, bool disable)
  {
    Editor(sse).Disabled = disable;
    if (disable)
      foreach (Entity entity in Entities(sse))
        entity.Offset = 0;
    return default;
  }

  /// <summary>Raises a vertex, or both ends of a crease, by offset.</summary>
  public static Err kcr(SSE* sse, int id, double offset, bool flag)
  {
    Entity entity = Find(sse, id);
    if (entity == null || !double.IsFinite(offset))
      return new Err(1);
    if (IsCrease(entity.Type))
    {
      Entities(sse)[entity.Start].Offset += offset;
      Entities(sse)[entity.End].Offset += offset;
    }
    else
    {
      entity.Offset += offset;
    }
    return default;
  }

  internal static XYZ Position(SSE* sse, int vertexId)
  {
    Entity vertex = Entities(sse)[vertexId];
    return new XYZ { X = vertex.Point.X, Y = vertex.Point.Y, Z = vertex.Point.Z + vertex.Offset };
  }

  /// <summary>A new curve, freed with kep: the line between a crease's ends as they stand now.
  /// Null for an id that is not a crease.</summary>
  public static Curve* getCreaseCurve(SSE* sse, int creaseId)
  {
    Entity crease = Find(sse, creaseId);
    if (crease == null || !IsCrease(crease.Type))
      return null;
    Curve* curve = (Curve*)@new((ulong)sizeof(Curve));
    curve->Start = Position(sse, crease.Start);
    curve->End = Position(sse, crease.End);
    return curve;
  }

  internal static SSE* NewEditor()
  {
    SSE* sse = Create<SSE>(40ul);
    s_editors[sse->Referenceable.Serial] = new EditorState();
    return sse;
  }
}
