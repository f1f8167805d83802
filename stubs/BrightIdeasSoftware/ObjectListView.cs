// Stand-in for ObjectListView (BrightIdeasSoftware), which no registry serves here: the members
// mivoVio.ProcessGroup.frmUserList calls. A details ListView that shows model objects through each
// column's AspectName, keeps its check-box column bound to that column's aspect, groups the rows by
// the primary sort column and hides the rows the filter refuses. Renderers keep their settings only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate string AspectToStringConverterDelegate(object rowObject, object value);

    public interface IModelFilter
    {
        bool Filter(object modelObject);
    }

    /// <summary>Keeps the rows in which a searchable column's text holds the text (any case).</summary>
    public class TextMatchFilter : IModelFilter
    {
        readonly ObjectListView olv;
        readonly string text;
        public TextMatchFilter(ObjectListView olv, string text) { this.olv = olv; this.text = text; }
        public bool Filter(object modelObject) => olv.Columns.OfType<OLVColumn>().Any(c =>
            c.Searchable && c.GetStringValue(modelObject).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
    }

    /// <summary>Keeps the rows that every filter keeps.</summary>
    public class CompositeAllFilter : IModelFilter
    {
        readonly List<IModelFilter> filters;
        public CompositeAllFilter(List<IModelFilter> filters) { this.filters = filters; }
        public bool Filter(object modelObject) => filters.All(f => f.Filter(modelObject));
    }

    public class HeaderCheckBoxChangingEventArgs : EventArgs
    {
        public CheckState NewCheckState { get; set; }
    }

    /// <summary>A task row: title and a description from another aspect (settings kept, not drawn).</summary>
    public class DescribedTaskRenderer
    {
        public string DescriptionAspectName { get; set; }
        public bool UseCustomCheckboxImages { get; set; }
        public Font TitleFont { get; set; }
        public Font DescriptionFont { get; set; }
        public Color DescriptionColor { get; set; }
        public int TopSpace { get; set; }
        public int TitleDescriptionSpace { get; set; }
        public bool UseGdiTextRendering { get; set; }
    }

    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }
        public DescribedTaskRenderer Renderer { get; set; }
        /// <summary>The column shows a check box bound to its (bool) aspect.</summary>
        public bool CheckBoxes { get; set; }
        /// <summary>Clicking the column's header flips the header box and raises HeaderCheckBoxChanging.</summary>
        public bool HeaderCheckBox { get; set; }
        public bool Hideable { get; set; } = true;
        public bool Groupable { get; set; } = true;
        public bool Searchable { get; set; } = true;
        public bool Sortable { get; set; } = true;
        public bool ShowTextInHeader { get; set; } = true;
        public bool UseFiltering { get; set; } = true;
        public int MinimumWidth { get; set; } = -1;
        public int MaximumWidth { get; set; } = -1;
        internal CheckState HeaderCheckState;

        internal object GetValue(object row) =>
            string.IsNullOrEmpty(AspectName) || row == null ? null : row.GetType().GetProperty(AspectName)?.GetValue(row, null);

        internal string GetStringValue(object row)
        {
            var v = GetValue(row);
            return AspectToStringConverter != null ? AspectToStringConverter(row, v) : Convert.ToString(v);
        }
    }

    public class ObjectListView : ListView, ISupportInitialize
    {
        readonly ArrayList objects = new ArrayList();
        // Set while the view is filled from the models: the check boxes it sets raise no events.
        bool applying;
        IModelFilter additionalFilter;
        int rowHeight = -1;

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public bool UseAlternatingBackColors { get; set; }
        public bool UseHotItem { get; set; }
        public bool CellEditUseWholeCell { get; set; }
        public bool ShowItemCountOnGroups { get; set; }
        public bool SortGroupItemsByPrimaryColumn { get; set; } = true;
        public bool UseFilterIndicator { get; set; }
        public bool UseFiltering { get; set; }
        public OLVColumn PrimarySortColumn { get; set; }
        public event EventHandler<HeaderCheckBoxChangingEventArgs> HeaderCheckBoxChanging;

        /// <summary>Rows are made this tall through a blank small-image list.</summary>
        public int RowHeight
        {
            get => rowHeight;
            set
            {
                rowHeight = value;
                SmallImageList = value > 0 ? new ImageList { ImageSize = new Size(1, Math.Min(value, 256)) } : null;
            }
        }

        /// <summary>Applied on top of the shown objects while UseFiltering; setting it rebuilds the rows.</summary>
        public IModelFilter AdditionalFilter
        {
            get => additionalFilter;
            set { additionalFilter = value; BuildList(); }
        }

        /// <summary>Every object given, filtered or not.</summary>
        public IList ObjectsList => objects;

        public object SelectedObject => SelectedItems.Count > 0 ? SelectedItems[0].Tag : null;

        public void SetObjects(IEnumerable collection)
        {
            objects.Clear();
            if (collection != null)
                foreach (var o in collection) objects.Add(o);
            BuildList();
        }

        public void ClearObjects() => SetObjects(null);

        public int GetItemCount() => Items.Count;

        public object GetModelObject(int index) => index >= 0 && index < Items.Count ? Items[index].Tag : null;

        public void BuildGroups() => BuildList();

        public void RefreshObject(object modelObject) => RefreshObjects(new[] { modelObject });

        /// <summary>Shows the objects' current aspects, check boxes included, in their rows.</summary>
        public void RefreshObjects(IList modelObjects)
        {
            applying = true;
            foreach (ListViewItem item in Items)
                if (modelObjects.Contains(item.Tag)) Fill(item);
            applying = false;
        }

        OLVColumn CheckColumn => Columns.OfType<OLVColumn>().FirstOrDefault(c => c.CheckBoxes);

        void Fill(ListViewItem item)
        {
            for (var i = 0; i < Columns.Count; i++)
            {
                var text = (Columns[i] as OLVColumn)?.GetStringValue(item.Tag) ?? "";
                while (item.SubItems.Count <= i) item.SubItems.Add("");
                item.SubItems[i].Text = text;
            }
            var check = CheckColumn;
            if (check != null) item.Checked = check.GetValue(item.Tag) is bool b && b;
        }

        /// <summary>Rows for the objects the filter keeps; with ShowGroups, one group per primary-column text.</summary>
        void BuildList()
        {
            applying = true;
            BeginUpdate();
            Items.Clear();
            Groups.Clear();
            CheckBoxes = CheckColumn != null;
            var rows = new List<ListViewItem>();
            foreach (var o in objects)
            {
                if (UseFiltering && additionalFilter != null && !additionalFilter.Filter(o)) continue;
                var item = new ListViewItem { Tag = o };
                Fill(item);
                rows.Add(item);
            }
            if (ShowGroups && PrimarySortColumn != null)
            {
                var keys = rows.Select(r => PrimarySortColumn.GetStringValue(r.Tag)).ToList();
                foreach (var key in keys.Distinct().OrderBy(k => k, StringComparer.CurrentCulture))
                {
                    var n = keys.Count(k => k == key);
                    Groups.Add(new ListViewGroup(key, ShowItemCountOnGroups ? key + " (" + n + ")" : key));
                }
                foreach (var r in rows) r.Group = Groups[PrimarySortColumn.GetStringValue(r.Tag)];
            }
            Items.AddRange(rows.ToArray());
            EndUpdate();
            applying = false;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (!applying) base.OnItemCheck(ice);
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            if (!applying) base.OnItemChecked(e);
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            if (Columns[e.Column] is OLVColumn col && col.HeaderCheckBox)
            {
                col.HeaderCheckState = col.HeaderCheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                HeaderCheckBoxChanging?.Invoke(this, new HeaderCheckBoxChangingEventArgs { NewCheckState = col.HeaderCheckState });
            }
            base.OnColumnClick(e);
        }

        public void BeginInit() => BeginUpdate();

        public void EndInit() => EndUpdate();
    }
}
