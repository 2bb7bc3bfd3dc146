using System;
using System.Windows.Forms;

namespace LORVEBEX.Actions
{
    public class Tools
    {
        /// <summary>
        /// Valida a operação de AND entre os valores informados. [CanUpdate] = TRUE se o resultado da
        /// operação for diferente do valor informado em [aNeedFlags]
        /// </summary>
        public static Boolean CanUpdate(EPreventUpdate aChecked, EPreventUpdate aNeedFlags)
        {
            // True unless every bit of aNeedFlags is set in aChecked. For example, with aChecked =
            // Text | Enabled, asking for Text gives false and the property is left alone, while
            // asking for Visible gives true. A zero aNeedFlags always gives false.
            return !((aChecked & aNeedFlags) == aNeedFlags);
        }
    }

    /// <summary>
    /// These are plain fields with no defaults: Arguments and Result start null, and Handled starts
    /// false.
    /// </summary>
    public class TActionArguments : EventArgs
    {
        #region Propriedades
        /// <summary>
        /// Obtem ou define uma coleção de objetos que poderão ser utilizados para a execução da Ação
        /// </summary>
        public Object[] Arguments;

        /// <summary>
        /// Obtem ou define se o Evento Solicitado já foi tratado pelo Controle ou não
        /// </summary>
        public Boolean Handled;

        /// <summary>
        /// Ajusta ou obtem o resultado da execução da Ação
        /// </summary>
        public Object Result;
        #endregion
    }

    public class TActionControlAdapter : IActionController
    {
        #region Eventos
        /// <summary>
        /// Evento disparado quando o controle solicita a execução da Ação padrão
        /// </summary>
        public event ActionsDelegate OnActions;
        #endregion

        #region Variaveis e Propriedades
        private Control mWrappedControl;
        /// <summary>
        /// Stays zero with the one-argument constructor, so every non-zero flag passes CanUpdate
        /// and all properties follow the action.
        /// </summary>
        private EPreventUpdate mPeventUpdate;

        /// <summary>
        /// Ação Padrão do Controlador de Eventos
        /// </summary>
        private Guid mDefaultAction = Guid.Empty;

        /// <summary>
        /// Retorna o controle que está sendo Ajustado
        /// </summary>
        public Control WrappedControl
        {
            get { return mWrappedControl; }
        }

        /// <summary>
        /// Retorna um EPreventUpdate ajustado para o controle
        /// </summary>
        public EPreventUpdate PeventUpdate
        {
            get
            {
                return mPeventUpdate;
            }
        }

        /// <summary>
        /// Ação Padrão para o controle
        /// </summary>
        public Guid DefaultAction
        {
            get { return mDefaultAction; }
            set { mDefaultAction = value; }
        }

        #endregion

        #region Construtores
        /// <summary>
        /// Construtor da classe Adapter para Controles
        /// </summary>
        public TActionControlAdapter(Control aWrappedControl)
        {
            // The check runs before subscribing, so no handler is attached when construction
            // fails.
            if (aWrappedControl == null)
            {
                throw new ArgumentNullException("LORVEBEX.Actions.TControlActionController: ArgumentNullException");
            }

            this.mWrappedControl = aWrappedControl;
            // The control's Click list holds a reference to this adapter, and nothing here removes
            // it, so the adapter lives as long as the control does.
            this.mWrappedControl.Click += new EventHandler(this.mWrappedControl_Click);
        }

        /// <summary>
        /// Construtor da classe Adapter para Controles indicando aonde atuará o EPreventUpdate
        /// </summary>
        public TActionControlAdapter(Control aWrappedControl, EPreventUpdate aEPeventUpdate)
            : this(aWrappedControl)
        {
            this.mPeventUpdate = aEPeventUpdate;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Altera as propriedades informadas em PeventUpdate
        /// </summary>
        public virtual void InvokeActionChangedHandler(TAction aAction)
        {
            // Verifica se deverá ignorar a propriedade Text
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Text))
            {
                // aAction is read only for properties that are not blocked, so a null action
                // passes only when every flag checked here is blocked.
                this.mWrappedControl.Text = aAction.Text;
            }

            // Verifica se deverá ignorar a propriedade Habilitado
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Enabled))
            {
                this.mWrappedControl.Enabled = aAction.Enabled;
            }

            // Verifica se deverá ignorar a propriedade Visible
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Visible))
            {
                this.mWrappedControl.Visible = aAction.Visible;
            }
        }

        private void mWrappedControl_Click(Object aSender, EventArgs aEventArgs)
        {
            if ((this.OnActions != null) && (this.DefaultAction != Guid.Empty))
            {
                // null is passed as the third argument, so subscribers must not rely on it.
                this.OnActions(this, this.DefaultAction, null);
            }
        }
        #endregion
    }

    public class TListViewItemActionControlAdapter : IActionController
    {
        #region Eventos
        /// <summary>
        /// Evento disparado quando o controle solicita a execução da Ação padrão
        /// </summary>
        public event ActionsDelegate OnActions;
        #endregion

        #region Variaveis e Propriedades
        private ListView mWrappedControl;
        private ListViewItem mWrappedItem;
        private EPreventUpdate mPeventUpdate;
        /// <summary>
        /// ListViewItem has no Enabled property, so the action's Enabled state is kept here. It
        /// only gates the double-click, and the item is not drawn differently.
        /// </summary>
        private bool mWrappedItemEnabled = true;

        /// <summary>
        /// Ação Padrão do Controlador de Eventos
        /// </summary>
        private Guid mDefaultAction = Guid.Empty;

        /// <summary>
        /// Retorna o controle que está sendo Ajustado
        /// </summary>
        public ListView WrappedControl
        {
            get { return mWrappedControl; }
        }

        /// <summary>
        /// Retorna o Item do Controle ListView que está sendo Ajustado
        /// </summary>
        public ListViewItem WrappedItem
        {
            get { return mWrappedItem; }
        }

        /// <summary>
        /// Retorna um EPreventUpdate ajustado para o controle
        /// </summary>
        public EPreventUpdate PeventUpdate
        {
            get
            {
                return mPeventUpdate;
            }
        }

        /// <summary>
        /// Ação Padrão para o controle
        /// </summary>
        public Guid DefaultAction
        {
            get { return mDefaultAction; }
            set { mDefaultAction = value; }
        }
        #endregion

        #region Construtores
        /// <summary>
        /// Construtor da classe Adapter para Controles
        /// </summary>
        public TListViewItemActionControlAdapter(ListView aWrappedControl, ListViewItem aListViewItem)
        {
            if ((aWrappedControl == null) || (aListViewItem == null))
            {
                throw new ArgumentNullException("LORVEBEX.Actions.TListViewItemActionControlAdapter: ArgumentNullException");
            }

            this.mWrappedControl = aWrappedControl;
            // Every adapter for the same ListView subscribes to its DoubleClick. The selected-item
            // check in the handler lets only the adapter of that item raise its action.
            this.mWrappedControl.DoubleClick += new EventHandler(this.mWrappedControl_DoubleClick);

            this.mWrappedItem = aListViewItem;
        }

        /// <summary>
        /// Construtor da classe Adapter para Controles indicando aonde atuará o EPreventUpdate
        /// </summary>
        public TListViewItemActionControlAdapter(ListView aWrappedControl, ListViewItem aListViewItem, EPreventUpdate aEPeventUpdate)
            : this(aWrappedControl, aListViewItem)
        {
            this.mPeventUpdate = aEPeventUpdate;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Altera as propriedades informadas em PeventUpdate
        /// </summary>
        public virtual void InvokeActionChangedHandler(TAction aAction)
        {
            // Verifica se deverá ignorar a propriedade Text
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Text))
            {
                this.mWrappedItem.Text = aAction.Text;
            }

            // Verifica se deverá ignorar a propriedade Habilitado
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Enabled))
            {
                this.mWrappedItemEnabled = aAction.Enabled;
            }

            // Verifica se deverá ignorar a propriedade Checked
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Checked))
            {
                this.mWrappedItem.Checked = aAction.Checked;
            }

            // Verifica se deverá ignorar a propriedade ImageIndex
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.ImageIndex))
            {
                this.mWrappedItem.ImageIndex = aAction.ImageIndex;
            }
        }

        private void mWrappedControl_DoubleClick(Object aSender, EventArgs aEventArgs)
        {
            // Verifica se o Item está habilitado e se ele está selecionado
            if ((!this.mWrappedItemEnabled) || (StdCtrls.GetSelectedItem(this.mWrappedControl) != this.WrappedItem))
            {
                return;
            }

            // Reached only when the item is enabled and is the one StdCtrls.GetSelectedItem
            // returns for the list.
            if ((this.OnActions != null) && (this.DefaultAction != Guid.Empty))
            {
                this.OnActions(this, this.DefaultAction, null);
            }
        }
        #endregion
    }

    public class TTreeNodeActionControlAdapter : IActionController
    {
        #region Eventos
        /// <summary>
        /// Evento disparado quando o controle solicita a execução da Ação padrão
        /// </summary>
        public event ActionsDelegate OnActions;
        #endregion

        #region Variaveis e Propriedades
        private TreeView mWrappedControl;
        private TreeNode mWrappedNode;
        private EPreventUpdate mPeventUpdate;
        /// <summary>
        /// TreeNode has no Enabled property. This flag only suppresses the action on selection, and
        /// the node itself stays selectable.
        /// </summary>
        private bool mWrappedNodeEnabled = true;

        /// <summary>
        /// Ação Padrão do Controlador de Eventos
        /// </summary>
        private Guid mDefaultAction = Guid.Empty;

        /// <summary>
        /// Retorna o controle que está sendo Ajustado
        /// </summary>
        public TreeView WrappedControl
        {
            get { return mWrappedControl; }
        }

        /// <summary>
        /// Retorna o Item do Controle TreeView que está sendo Ajustado
        /// </summary>
        public TreeNode WrappedNode
        {
            get { return mWrappedNode; }
        }

        /// <summary>
        /// Retorna um EPreventUpdate ajustado para o controle
        /// </summary>
        public EPreventUpdate PeventUpdate
        {
            get
            {
                return mPeventUpdate;
            }
        }

        /// <summary>
        /// Ação Padrão para o controle
        /// </summary>
        public Guid DefaultAction
        {
            get { return mDefaultAction; }
            set { mDefaultAction = value; }
        }

        #endregion

        #region Construtores
        /// <summary>
        /// Construtor da classe Adapter para Controles
        /// </summary>
        public TTreeNodeActionControlAdapter(TreeView aWrappedControl, TreeNode aTreeNode)
        {
            // Only the TreeView is checked; aTreeNode is stored as given.
            if (aWrappedControl == null)
            {
                throw new ArgumentNullException("LORVEBEX.Actions.TTreeNodeActionControlAdapter: ArgumentNullException");
            }

            this.mWrappedControl = aWrappedControl;
            // AfterSelect fires for mouse, keyboard and code selection, so the default action runs
            // whenever this node becomes selected, not only on click. Selecting the node that is
            // already selected raises nothing.
            this.mWrappedControl.AfterSelect += new TreeViewEventHandler(this.mWrappedControl_AfterSelect);

            this.mWrappedNode = aTreeNode;
        }

        /// <summary>
        /// Construtor da classe Adapter para Controles indicando aonde atuará o EPreventUpdate
        /// </summary>
        public TTreeNodeActionControlAdapter(TreeView aWrappedControl, TreeNode aTreeNode, EPreventUpdate aEPeventUpdate)
            : this(aWrappedControl, aTreeNode)
        {
            this.mPeventUpdate = aEPeventUpdate;
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Altera as propriedades informadas em PeventUpdate
        /// </summary>
        public virtual void InvokeActionChangedHandler(TAction aAction)
        {
            // Verifica se deverá ignorar a propriedade Text
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Text))
            {
                this.mWrappedNode.Text = aAction.Text;
            }

            // Verifica se deverá ignorar a propriedade Habilitado
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Enabled))
            {
                this.mWrappedNodeEnabled = aAction.Enabled;
            }

            // Verifica se deverá ignorar a propriedade Checked
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Checked))
            {
                this.mWrappedNode.Checked = aAction.Checked;
            }

            // Verifica se deverá ignorar a propriedade ImageIndex
            if (Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.ImageIndex))
            {
                this.mWrappedNode.ImageIndex = aAction.ImageIndex;
                // The TreeView shows SelectedImageIndex for the selected node, so both indexes are
                // set to keep the icon from changing on selection.
                this.mWrappedNode.SelectedImageIndex = aAction.ImageIndex;
            }
        }

        private void mWrappedControl_AfterSelect(object sender, TreeViewEventArgs aTreeViewEventArgs)
        {
            // Verifica se o Item está habilitado e se ele está selecionado
            if ((!this.mWrappedNodeEnabled) || (aTreeViewEventArgs.Node != this.WrappedNode))
            {
                return;
            }

            if ((this.OnActions != null) && (this.DefaultAction != Guid.Empty))
            {
                this.OnActions(this, this.DefaultAction, null);
            }
        }
        #endregion
    }
}
