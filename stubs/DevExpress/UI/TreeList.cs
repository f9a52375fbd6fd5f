// A stand-in for the DevExpress WinForms suite (DevExpress.XtraTreeList), written for this project.
// The tree list is a WinForms TreeView; a node shows the value of its first column.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum TreeListMultiSelectMode
    {
        RowSelect,
        CellSelect
    }

    public enum TreeListAnimationType
    {
        Default,
        NeverAnimate,
        AnimateFocusedNode,
        AnimateAllContent
    }

    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus,
        RowFullFocus
    }

    public enum LineStyle
    {
        None,
        Percent50,
        Dark,
        Solid
    }

    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow,
        ShowOnlyInEditor
    }

    /// <summary>
    /// Behavior options; kept only
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool AllowRecursiveNodeChecking { get; set; }

        public bool Editable { get; set; } = true;
    }

    /// <summary>
    /// Selection options; kept only
    /// </summary>
    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        public bool KeepSelectedOnClick { get; set; } = true;

        public bool MultiSelect { get; set; }

        public TreeListMultiSelectMode MultiSelectMode { get; set; }

        public bool SelectNodesOnRightClick { get; set; }
    }

    /// <summary>
    /// View options; the tree lines option applies to the tree view
    /// </summary>
    public class TreeListOptionsView
    {
        private readonly TreeView m_tree;
        private DefaultBoolean m_showTreeLines = DefaultBoolean.Default;

        internal TreeListOptionsView(TreeView tree)
        {
            m_tree = tree;
        }

        public TreeListAnimationType AnimationType { get; set; }

        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public DefaultBoolean ShowBandsMode { get; set; }

        public DefaultBoolean ShowTreeLines
        {
            get { return m_showTreeLines; }
            set
            {
                m_showTreeLines = value;
                m_tree.ShowLines = value != DefaultBoolean.False;
            }
        }

        public bool ShowColumns { get; set; } = true;

        public bool ShowFirstLines { get; set; } = true;

        public bool ShowHorzLines { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;

        public bool ShowVertLines { get; set; } = true;

        public LineStyle TreeLineStyle { get; set; }
    }

    /// <summary>
    /// Columns of a tree list
    /// </summary>
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (var column in columns)
            {
                Add(column);
            }
        }
    }

    /// <summary>
    /// A tree of nodes with column values
    /// </summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        private object m_stateImageList;

        public TreeList()
        {
            OptionsView = new TreeListOptionsView(this);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();

        public TreeListOptionsView OptionsView { get; }

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        /// <summary>
        /// Node images (an <see cref="ImageCollection"/>), chosen by <see cref="TreeListNode.StateImageIndex"/>
        /// </summary>
        public object StateImageList
        {
            get { return m_stateImageList; }
            set
            {
                m_stateImageList = value;
                var images = (value as ImageCollection)?.ToImageList();
                ImageList = images;
                if (images != null)
                {
                    // nodes without a state image show a blank one
                    images.Images.Add(new Bitmap(images.ImageSize.Width, images.ImageSize.Height));
                    ImageIndex = images.Images.Count - 1;
                    SelectedImageIndex = ImageIndex;
                }
            }
        }

        /// <summary>
        /// Adds a node; the data is its first column value (or the values, as an array)
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode();
            var values = nodeData as object[];
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    node.SetValue(i, values[i]);
                }
            }
            else
            {
                node.SetValue(0, nodeData);
            }
            (parentNode?.Nodes ?? Nodes).Add(node);
            return node;
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    /// <summary>
    /// Value type of a column that is not bound to a field
    /// </summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    using DevExpress.XtraTreeList.Data;

    /// <summary>
    /// Column options; kept only
    /// </summary>
    public class TreeListOptionsColumn
    {
        public bool ShowInExpressionEditor { get; set; } = true;
    }

    /// <summary>
    /// A column of a tree list
    /// </summary>
    public class TreeListColumn : Component
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; } = -1;

        public UnboundColumnType UnboundType { get; set; }

        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// A node of a tree list; its text is the value of the first column
    /// </summary>
    public class TreeListNode : TreeNode
    {
        private object[] m_values = new object[1];

        /// <summary>
        /// Image of the node from the tree list's state images; -1 for none
        /// </summary>
        public int StateImageIndex
        {
            get { return ImageIndex; }
            set
            {
                ImageIndex = value;
                SelectedImageIndex = value;
            }
        }

        public void SetValue(object columnId, object value)
        {
            int index = Convert.ToInt32(columnId);
            if (index >= m_values.Length)
            {
                Array.Resize(ref m_values, index + 1);
            }
            m_values[index] = value;
            if (index == 0)
            {
                Text = Convert.ToString(value);
            }
        }
    }
}
