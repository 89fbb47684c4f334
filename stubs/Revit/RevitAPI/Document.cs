// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB), not the real thing: the in-memory document, elements, parameters, categories and collectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Structure;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevitAPIUI")]

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory id) : this((int)id) { }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override bool Equals(object obj) => obj is ElementId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class Element : IDisposable
    {
        internal Document m_doc;
        internal ElementId m_id = ElementId.InvalidElementId;
        internal ElementId m_typeId;
        internal readonly List<ElementId> m_dependsOn = new List<ElementId>();
        internal readonly List<Parameter> m_params = new List<Parameter>();
        /// <summary>The element's own geometry, in its own coordinates (a family's coordinates for a family instance).</summary>
        internal List<GeometryObject> m_geom = new List<GeometryObject>();
        internal List<GeometryObject> m_refObjs = new List<GeometryObject>();
        internal RebarHostData m_hostData;
        string m_name;

        public Document Document => m_doc;
        public ElementId Id => m_id;
        public string UniqueId => "00000000-0000-0000-0000-000000000000-" + m_id.IntegerValue.ToString("x8");
        /// <summary>
        /// Setting the name never calls Modify here, so in this stub it works with no open
        /// transaction, unlike Revit, which throws ModificationOutsideTransactionException. Inside
        /// a transaction or group, the old name is still journaled for rollback.
        /// </summary>
        public virtual string Name { get => m_name ?? ""; set { string old = m_name; m_doc?.Journal(() => m_name = old); m_name = value; } }
        public Category Category { get; internal set; }
        public Location Location { get; internal set; }
        public bool IsValidObject => m_doc != null && m_doc.m_elems.TryGetValue(m_id.IntegerValue, out Element e) && e == this;
        /// <summary>
        /// Pinned can be set here with no open transaction and is never journaled, unlike Revit,
        /// where pinning or unpinning is a model change that needs a transaction.
        /// </summary>
        public bool Pinned { get; set; }
        public ParameterSet Parameters => new ParameterSet(m_params);
        public ElementId GetTypeId() => m_typeId ?? ElementId.InvalidElementId;
        public Parameter get_Parameter(BuiltInParameter parameterId) => m_params.FirstOrDefault(p => p.m_def.BuiltInParameter == parameterId && parameterId != BuiltInParameter.INVALID);
        public Parameter LookupParameter(string name) => m_params.FirstOrDefault(p => p.m_def.Name == name);
        /// <summary>
        /// This stub ignores the view argument and always boxes the whole geometry from
        /// get_Geometry, unlike Revit, which gives a box for that view when one is passed. An
        /// element with no geometry gives null.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view) => get_Geometry(new Options())?.GetBoundingBox();
        internal virtual Transform Xform => Transform.Identity;
        internal virtual void MoveBy(XYZ v) { }
        /// <summary>
        /// This stub ignores the options, so the objects carry references whether or not
        /// ComputeReferences is set, unlike Revit, which fills in references only when it is true.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options) => m_geom.Count == 0 ? null : new GeometryElement(m_geom);
        public GeometryObject GetGeometryObjectFromReference(Reference reference) =>
            reference != null && reference.ElementId == m_id && reference.m_index >= 0 && reference.m_index < m_refObjs.Count ? RefObjects()[reference.m_index] : null;
        /// <summary>What the references resolve to: the geometry, then its solids' faces and edges.</summary>
        internal virtual IList<GeometryObject> RefObjects() => m_refObjs;
        public void Dispose() { }

        internal Parameter Param(string name, BuiltInParameter bip, StorageType type, object value, bool readOnly = false)
        {
            var p = new Parameter(this, new InternalDefinition(name, bip), type, value) { m_readOnly = readOnly };
            m_params.Add(p);
            return p;
        }
        /// <summary>Takes copies of the objects as this element's geometry and gives each solid, face and edge a reference to it.</summary>
        internal void SetGeometry(IEnumerable<GeometryObject> objs)
        {
            m_geom = objs.Select(o => GeometryElement.Xf(o, Transform.Identity)).ToList();
            m_refObjs = new List<GeometryObject>();
            foreach (var o in m_geom.Concat(m_geom.OfType<Solid>().SelectMany(s => s.m_faces.Cast<GeometryObject>().Concat(s.m_edges))))
            {
                o.m_ref = new Reference(m_id, m_refObjs.Count);
                m_refObjs.Add(o);
            }
        }
        /// <summary>A point on the referenced object, in model coordinates (where a pick lands).</summary>
        internal XYZ RefPoint(Reference r)
        {
            GeometryObject g = r.m_index >= 0 && r.m_index < m_refObjs.Count ? m_refObjs[r.m_index] : null;
            XYZ p = g is Edge e ? e.Evaluate(0.5) : g is Face f ? f.m_loops.SelectMany(l => f.LoopCurves(l)).Select(c => c.GetEndPoint(0)).Aggregate(XYZ.Zero, (a, b) => a + b) / Math.Max(1, f.m_loops.Sum(l => l.Count)) : null;
            if (g is Face face) { var q = face.Project(p); p = q?.XYZPoint ?? p; }
            return p == null ? null : Xform.OfPoint(p);
        }

        #region Stand-in only: for a host program or a test that builds the model
        /// <summary>Adds a parameter (value: double, int, string or ElementId) found by get_Parameter(id).</summary>
        public Parameter AddParameter(BuiltInParameter id, object value) => Param(id.ToString(), id, Parameter.TypeOf(value), value);
        /// <summary>Adds a parameter (value: double, int, string or ElementId) found by LookupParameter(name).</summary>
        public Parameter AddParameter(string name, object value) => Param(name, BuiltInParameter.INVALID, Parameter.TypeOf(value), value);
        #endregion
    }

    public class ElementType : Element
    {
        public virtual string FamilyName => "";
    }

    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    public abstract class Definition : APIObject
    {
        public string Name { get; internal set; }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, BuiltInParameter bip) { Name = name; BuiltInParameter = bip; }
        public BuiltInParameter BuiltInParameter { get; }
    }

    public class Parameter : APIObject
    {
        internal readonly Element m_elem;
        internal readonly InternalDefinition m_def;
        internal object m_value;
        internal bool m_readOnly;
        internal Parameter(Element e, InternalDefinition def, StorageType type, object value) { m_elem = e; m_def = def; StorageType = type; m_value = value; }
        internal static StorageType TypeOf(object v) => v is double ? StorageType.Double : v is int ? StorageType.Integer : v is string ? StorageType.String : v is ElementId ? StorageType.ElementId : StorageType.None;
        public Definition Definition => m_def;
        public StorageType StorageType { get; }
        public bool IsReadOnly => m_readOnly;
        public double AsDouble() => m_value is double d ? d : 0;
        public ElementId AsElementId() => m_value as ElementId ?? ElementId.InvalidElementId;
        bool Put(StorageType type, object v)
        {
            if (m_readOnly || type != StorageType) return false;
            object old = m_value;
            m_elem.m_doc?.Modify();
            m_elem.m_doc?.Journal(() => m_value = old);
            m_value = v;
            return true;
        }
        public bool Set(double value) => Put(StorageType.Double, value);
        public bool Set(int value) => Put(StorageType.Integer, value);
    }

    public class ParameterSet : APIObject, IEnumerable
    {
        readonly List<Parameter> m_items;
        internal ParameterSet(IEnumerable<Parameter> items) { m_items = items.ToList(); }
        public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(m_items);
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class ParameterSetIterator : APIObject, IEnumerator
    {
        readonly List<Parameter> m_items;
        int m_pos = -1;
        internal ParameterSetIterator(List<Parameter> items) { m_items = items; }
        public object Current => m_items[m_pos];
        public bool MoveNext() => ++m_pos < m_items.Count;
        public void Reset() => m_pos = -1;
    }

    public class Color : APIObject
    {
        /// <summary>
        /// This stub drops the three channels, unlike Revit, whose Color keeps them and returns
        /// them as Red, Green and Blue.
        /// </summary>
        public Color(byte red, byte green, byte blue) { }
    }

    public enum GraphicsStyleType { Projection = 0 }

    public class GraphicsStyle : Element
    {
        public Category GraphicsStyleCategory { get; internal set; }
        public GraphicsStyleType GraphicsStyleType { get; internal set; }
    }

    public class CategoryNameMap : APIObject, IEnumerable
    {
        internal readonly List<Category> m_items = new List<Category>();
        public bool Contains(string key) => m_items.Any(c => c.Name == key);
        public IEnumerator GetEnumerator() => m_items.ToList().GetEnumerator();
    }

    public class Category : APIObject
    {
        readonly Document m_doc;
        readonly Dictionary<GraphicsStyleType, GraphicsStyle> m_styles = new Dictionary<GraphicsStyleType, GraphicsStyle>();
        readonly Dictionary<GraphicsStyleType, int?> m_weights = new Dictionary<GraphicsStyleType, int?>();
        internal Category(Document doc, ElementId id, string name) { m_doc = doc; Id = id; Name = name; }
        public ElementId Id { get; }
        public string Name { get; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        public Color LineColor { get; set; } = new Color(0, 0, 0);
        /// <summary>
        /// In this stub, a weight never set with SetLineWeight reads as 1, unlike Revit, which
        /// returns the category's own line weight.
        /// </summary>
        public int? GetLineWeight(GraphicsStyleType graphicsStyleType) => m_weights.TryGetValue(graphicsStyleType, out int? w) ? w : 1;
        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType) => m_weights[graphicsStyleType] = lineWeight;
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType)
        {
            if (!m_styles.TryGetValue(graphicsStyleType, out GraphicsStyle s) || !s.IsValidObject)
            {
                s = new GraphicsStyle { GraphicsStyleCategory = this, GraphicsStyleType = graphicsStyleType, Name = Name };
                m_doc.Add(s, false);
                m_styles[graphicsStyleType] = s;
            }
            return s;
        }
    }

    public class Categories : CategoryNameMap
    {
        readonly Document m_doc;
        internal Categories(Document doc) { m_doc = doc; }
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public Category this[BuiltInCategory categoryId] => get_Item(categoryId);
        public Category get_Item(BuiltInCategory categoryId)
        {
            Category c = m_items.FirstOrDefault(x => x.Id.IntegerValue == (int)categoryId);
            // This stub names a category after its enum name without the "OST_" prefix, for
            // example "StructuralFraming", unlike Revit, which uses display names such as
            // "Structural Framing".
            if (c == null) m_items.Add(c = new Category(m_doc, new ElementId(categoryId), categoryId.ToString().Substring(4)));
            return c;
        }
        public Category NewSubcategory(Category parentCategory, string name)
        {
            m_doc.Modify();
            if (parentCategory.SubCategories.Contains(name)) throw new Exceptions.ArgumentException("The name is already in use.");
            var c = new Category(m_doc, new ElementId(m_doc.m_nextId++), name);
            parentCategory.SubCategories.m_items.Add(c);
            m_doc.Journal(() => parentCategory.SubCategories.m_items.Remove(c));
            return c;
        }
    }

    public class Settings : APIObject
    {
        internal Settings(Document doc) { Categories = new Categories(doc); }
        public Categories Categories { get; }
    }

    public class Document : IDisposable
    {
        internal readonly SortedDictionary<int, Element> m_elems = new SortedDictionary<int, Element>();
        internal int m_nextId = 100000;
        internal readonly List<Action> m_undo = new List<Action>();
        internal Transaction m_tx;
        internal readonly Stack<TransactionGroup> m_groups = new Stack<TransactionGroup>();
        internal readonly List<FailureMessageAccessor> m_failures = new List<FailureMessageAccessor>();
        internal readonly List<Element[]> m_cuts = new List<Element[]>();

        public string PathName { get; }
        /// <summary>
        /// This stub fixes the value at false, unlike Revit, where it is true for a family
        /// document.
        /// </summary>
        public bool IsFamilyDocument => false;
        public Settings Settings { get; }
        public Creation.Document Create { get; }
        View m_activeView;
        readonly List<View> m_viewsShown = new List<View>();
        public View ActiveView { get => m_activeView; internal set { m_activeView = value; m_viewsShown.Add(value); } }
        public Element GetElement(ElementId id) => id != null && m_elems.TryGetValue(id.IntegerValue, out Element e) ? e : null;
        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);
        public void Dispose() { }

        /// <summary>Throws as Revit does when the model is changed outside a transaction.</summary>
        internal void Modify()
        {
            if (m_tx == null) throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
        }
        /// <summary>Records how to undo a change, for the RollBack of an open transaction or group.</summary>
        internal void Journal(Action undo) { if (m_tx != null || m_groups.Count > 0) m_undo.Add(undo); }
        internal void Undo(int mark)
        {
            for (int i = m_undo.Count - 1; i >= mark; i--) m_undo[i]();
            m_undo.RemoveRange(mark, m_undo.Count - mark);
            // as Revit: a view whose creation is undone closes, and the last view shown before it is active again
            if (m_activeView != null && GetElement(m_activeView.Id) != m_activeView)
                m_activeView = m_viewsShown.LastOrDefault(v => GetElement(v.Id) == v) ?? m_activeView;
        }
        internal T Add<T>(T e, bool inTransaction = true) where T : Element
        {
            if (inTransaction) Modify();
            e.m_doc = this;
            e.m_id = new ElementId(m_nextId++);
            m_elems[e.m_id.IntegerValue] = e;
            Journal(() => m_elems.Remove(e.m_id.IntegerValue));
            if (e.m_geom.Count > 0) e.SetGeometry(e.m_geom);
            return e;
        }

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            Modify();
            if (GetElement(elementId) == null) throw new Exceptions.ArgumentException("The element does not exist in the document.");
            // the element goes together with everything that depends on it (bars on a host, lines on a sketch plane ...)
            var gone = new List<Element>();
            var todo = new Queue<int>(new[] { elementId.IntegerValue });
            while (todo.Count > 0)
            {
                int id = todo.Dequeue();
                if (!m_elems.TryGetValue(id, out Element e) || gone.Contains(e)) continue;
                gone.Add(e);
                foreach (Element d in m_elems.Values.Where(x => x.m_dependsOn.Any(i => i.IntegerValue == id))) todo.Enqueue(d.m_id.IntegerValue);
            }
            foreach (Element e in gone) m_elems.Remove(e.m_id.IntegerValue);
            Journal(() => { foreach (Element e in gone) m_elems[e.m_id.IntegerValue] = e; });
            return gone.Select(e => e.m_id).ToList();
        }

        /// <summary>Loads a placeholder family file (a stand-in for an .rfa): UTF-8 text lines "Category=OST_...",
        /// "Symbol=name" (one or more), "Parameter=name" (instance parameters, double) and optionally "Box=dx,dy,dz"
        /// (its solid in feet: a box from the family origin along X, centred on Y and Z); the family is named after the file.</summary>
        public bool LoadFamily(string filename)
        {
            Modify();
            string path = filename.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path)) return false;
            var lines = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(new[] { '=' }, 2)).Where(l => l.Length == 2).ToList();
            Func<string, IEnumerable<string>> all = k => lines.Where(l => l[0].Trim() == k).Select(l => l[1].Trim());
            string family = Path.GetFileNameWithoutExtension(path);
            if (FamilySymbols().Any(s => s.m_family == family)) return false;
            var cat = (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), all("Category").FirstOrDefault() ?? "OST_GenericModel");
            double[] box = all("Box").Select(b => b.Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).FirstOrDefault();
            var geom = new List<GeometryObject>();
            if (box != null)
            {
                var c = new[] { new XYZ(0, -box[1] / 2, -box[2] / 2), new XYZ(0, box[1] / 2, -box[2] / 2), new XYZ(0, box[1] / 2, box[2] / 2), new XYZ(0, -box[1] / 2, box[2] / 2) };
                var loop = CurveLoop.Create(c.Select((p, i) => (Curve)Line.CreateBound(p, c[(i + 1) % 4])).ToList());
                geom.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisX, box[0]));
            }
            foreach (string name in all("Symbol"))
                Add(new FamilySymbol { m_family = family, Name = name, Category = Settings.Categories[cat], m_instanceParams = all("Parameter").ToList(), m_geom = geom });
            return true;
        }
        internal IEnumerable<FamilySymbol> FamilySymbols() => m_elems.Values.OfType<FamilySymbol>();

        #region Stand-in only: for a host program or a test that builds the model
        /// <summary>An empty project at pathName with what every project template holds: a level, the section
        /// and 3D view types, the default 3D view "{3D}" (the active view) and a text type.</summary>
        public Document(string pathName)
        {
            PathName = pathName;
            Settings = new Settings(this);
            Create = new Creation.Document(this);
            Add(new Level { Name = "Level 1", Category = Settings.Categories[BuiltInCategory.OST_Levels] }, false);
            var v3 = Add(new ViewFamilyType { ViewFamily = ViewFamily.ThreeDimensional, Name = "3D View" }, false);
            Add(new ViewFamilyType { ViewFamily = ViewFamily.Section, Name = "Building Section" }, false);
            ActiveView = Add(View3D.Make(this, v3, "{3D}"), false);
            var tt = Add(new TextNoteType { Name = "3.5mm" }, false);
            foreach (var b in new[] { BuiltInParameter.TEXT_BACKGROUND, BuiltInParameter.TEXT_BOX_VISIBILITY, BuiltInParameter.LINE_COLOR, BuiltInParameter.LINE_PEN })
                tt.Param(b.ToString(), b, StorageType.Integer, 0);
        }
        /// <summary>Adds a host: a family instance of the category whose solid (in model coordinates) is given,
        /// placed at a point (LocationPoint) or along a curve (LocationCurve); its family coordinates follow the location.</summary>
        public FamilyInstance AddHost(BuiltInCategory category, Solid solid, XYZ point) =>
            AddHost(category, solid, new LocationPoint { Point = point }, Transform.CreateTranslation(point));
        public FamilyInstance AddHost(BuiltInCategory category, Solid solid, Curve curve)
        {
            XYZ o = curve.GetEndPoint(0), x = (curve.GetEndPoint(1) - o).Normalize();
            XYZ z = Math.Abs(x.Z) > 0.999 ? XYZ.BasisX : XYZ.BasisZ, y = z.CrossProduct(x).Normalize();
            return AddHost(category, solid, new LocationCurve { Curve = curve.Copy() }, new Transform(o, x, y, x.CrossProduct(y)));
        }
        FamilyInstance AddHost(BuiltInCategory category, Solid solid, Location location, Transform t)
        {
            var cat = Settings.Categories[category];
            var sym = Add(new FamilySymbol { m_family = category.ToString().Substring(4), Name = category.ToString().Substring(4) + " " + m_nextId, Category = cat }, false);
            sym.m_geom = new List<GeometryObject> { solid.Xf(t.Inverse) };
            var fi = new FamilyInstance { Category = cat, Location = location, Symbol = sym, m_transform = t, m_typeId = sym.Id, StructuralMaterialType = StructuralMaterialType.Concrete };
            fi.m_geom = sym.m_geom;
            return Add(fi, false);
        }
        /// <summary>Adds a rebar shape: a closed hoop filling the box given to CreateFromRebarShape, or a spiral
        /// (ScaleToBoxFor3D, Height, Pitch); the named shape parameters (double, 0) are copied to each bar made from it.</summary>
        public RebarShape AddRebarShape(string name, bool spiral, params string[] parameterNames) =>
            Add(new RebarShape { Name = name, m_spiral = spiral, m_paramNames = parameterNames.ToList() }, false);
        #endregion
    }

    public abstract class ElementFilter : IDisposable
    {
        internal abstract bool Pass(Element e);
        public void Dispose() { }
    }
    public abstract class ElementQuickFilter : ElementFilter { }
    public abstract class ElementLogicalFilter : ElementFilter
    {
        internal readonly List<ElementFilter> m_filters;
        internal ElementLogicalFilter(IEnumerable<ElementFilter> filters) { m_filters = filters.ToList(); }
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        readonly int m_cat;
        public ElementCategoryFilter(BuiltInCategory category) { m_cat = (int)category; }
        internal override bool Pass(Element e) => e.Category != null && e.Category.Id.IntegerValue == m_cat;
    }

    public class ElementClassFilter : ElementQuickFilter
    {
        readonly Type m_type;
        public ElementClassFilter(Type type) { m_type = type; }
        internal override bool Pass(Element e) => m_type.IsInstanceOfType(e);
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        internal override bool Pass(Element e) => m_filters.All(f => f.Pass(e));
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Pass(Element e) => m_filters.Any(f => f.Pass(e));
    }

    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        readonly IEnumerable<Element> m_source;
        readonly List<Func<Element, bool>> m_tests = new List<Func<Element, bool>>();
        public FilteredElementCollector(Document document) { m_source = document.m_elems.Values; }
        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            var ids = new HashSet<int>(elementIds.Select(i => i.IntegerValue));
            m_source = document.m_elems.Values.Where(e => ids.Contains(e.Id.IntegerValue));
        }
        FilteredElementCollector Where(Func<Element, bool> test) { m_tests.Add(test); return this; }
        public FilteredElementCollector OfClass(Type type) => Where(new ElementClassFilter(type).Pass);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(new ElementCategoryFilter(category).Pass);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Pass);
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        /// <summary>
        /// In this stub, a collector with no filter applied yields every element, unlike Revit,
        /// which throws InvalidOperationException. Each enumeration reruns the tests over the
        /// elements present at that moment.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => m_source.Where(e => m_tests.All(t => t(e))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public IList<Element> ToElements() => this.ToList();
        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();
        public Element FirstElement() => this.FirstOrDefault();
        public int GetElementCount() => this.Count();
        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(this.ToList());
        public void Dispose() { }
    }

    public class FilteredElementIterator : IEnumerator<Element>
    {
        readonly List<Element> m_items;
        int m_pos = -1;
        internal FilteredElementIterator(List<Element> items) { m_items = items; }
        public Element Current => m_items[m_pos];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++m_pos < m_items.Count;
        public void Reset() => m_pos = -1;
        public void Dispose() { }
    }
}
