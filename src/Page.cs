using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Printing;
using _3S.CoDeSys.Core.Views;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.NavigatorControl;
using BriraLia.BriraLiaRecordingPoint;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Primary Page for Data Recording configuration
    /// </summary>
    public class Page : UserControl, IEditorPage, IEditorPageAppearance, IPrintableEx
    {
        private const int ParameterColumnIndex = 0;
        private const int TypeColumnIndex = 1;
        private const int ValueColumnIndex = 2;
        private const int DefaultValueColumnIndex = 3;
        private const int DescriptionColumnIndex = 4;
        private const int WideColumn = 160;
        private const int MediumColumn = 120;

        /// <summary>
        /// Maximum number of characters in a group name
        /// </summary>
        private const int MaxGroupNameLength = 20;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Data grid view for displaying the group parameters
        /// </summary>
        private DataGridView GroupDataGridView;

        private readonly IConnectorEditorFrame frame;
        private readonly int connectorId;

        /// <summary>
        /// RTS interface BriraLia-specific functions
        /// </summary>
        private RecordingGroupMgr recordingGroupMgr;

        /// <summary>
        /// Set to true when the grid is being filled.
        /// </summary>
        private bool gridFilling;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                // Detach from the host's managers, as when the project closes.
                this.ObjectMgrProjectClosing(this, null);
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupDataGridView = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.GroupDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupDataGridView
            // 
            this.GroupDataGridView.AllowUserToAddRows = false;
            this.GroupDataGridView.AllowUserToDeleteRows = false;
            this.GroupDataGridView.AllowUserToOrderColumns = true;
            this.GroupDataGridView.AllowUserToResizeRows = false;
            this.GroupDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.GroupDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GroupDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.GroupDataGridView.Location = new System.Drawing.Point(0, 0);
            this.GroupDataGridView.MultiSelect = false;
            this.GroupDataGridView.Name = "GroupDataGridView";
            this.GroupDataGridView.RowHeadersVisible = false;
            this.GroupDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GroupDataGridView.Size = new System.Drawing.Size(800, 500);
            this.GroupDataGridView.TabIndex = 0;
            this.GroupDataGridView.CellValueChanged += this.GroupDataGridViewCellValueChanged;

            // 
            // Page
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.AutoSize = true;
            this.Controls.Add(this.GroupDataGridView);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Page";
            this.Size = new System.Drawing.Size(800, 500);
            this.Load += this.PageLoad;
            this.Enter += this.PageEnter;
            this.Leave += this.PageLeave;
            ((System.ComponentModel.ISupportInitialize)(this.GroupDataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initializes a new instance of the Page class.
        /// </summary>
        /// <param name="theFrame">The object frame.</param>
        /// <param name="theConnectorId">Connector for the editor.</param>
        public Page(IConnectorEditorFrame theFrame, int theConnectorId)
        {
            this.frame = theFrame;
            this.connectorId = theConnectorId;
            this.InitializeComponent();
            this.InitializePointsGrid();
        }

        /// <summary>
        /// WindowsForms object in which the UI is contained.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Icon for the WindowsForms
        /// </summary>
        public Icon Icon
        {
            get { return null; }
        }

        /// <summary>
        /// Page name in the PLC IDE
        /// </summary>
        public string PageName
        {
            get { return Properties.Resources.PageName; }
        }

        /// <summary>
        /// PLC IDE Page identification number
        /// </summary>
        public string PageIdentifier
        {
            get { return "BriraLia_DataRecordingGroup2"; }
        }

        /// <summary>
        /// Objects used for printing the page.
        /// </summary>
        /// <param name="nPosition">Vertical point on the sheet at which printing occurs.</param>
        /// <param name="nLength">Print length.</param>
        /// <returns>Print painter.</returns>
        public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            return new PrintPainter(this.recordingGroupMgr);
        }

        /// <summary>
        /// Creates the RecordingGroupMgr.
        /// </summary>
        internal void SetEditor()
        {
            this.recordingGroupMgr = new RecordingGroupMgr(this.frame, this.connectorId);
        }

        /// <summary>
        /// Reload the data grid after interface data is updated.
        /// </summary>
        internal void Reload()
        {
            this.DisplayGroupParameters();
        }

        /// <summary>
        /// Initialize points grid
        /// </summary>
        private void InitializePointsGrid()
        {
            // EditableColumnIndex is static, so every edit control writes back to the Value column
            // of whichever grid hosts it.
            TextEntryCellEditControl.EditableColumnIndex = ValueColumnIndex;

            // Templates for use when this.DisplayGroupParameters() fills in parameter attributes
            var selectionTemplateCell = new SelectionCell();
            var textTemplateCell = new TextEntryCell();

            // Parameter list
            this.InitialiseColumn(true, Properties.Resources.Parameter, WideColumn, selectionTemplateCell);
            this.InitialiseColumn(true, Properties.Resources.Type, MediumColumn, selectionTemplateCell);
            // Value is the only editable column and the only one using the text entry cell.
            this.InitialiseColumn(false, Properties.Resources.Value, MediumColumn, textTemplateCell);
            this.InitialiseColumn(true, Properties.Resources.DefaultValue, MediumColumn, selectionTemplateCell);
            this.InitialiseColumn(true, Properties.Resources.Description, WideColumn, selectionTemplateCell);
        }

        /// <summary>
        /// Perform column initialisation.
        /// </summary>
        /// <param name="readOnly">Set read only (or editable).</param>
        /// <param name="name">Column name.</param>
        /// <param name="width">Column width.</param>
        /// <param name="templateCell">Column template.</param>
        private void InitialiseColumn(bool readOnly, string name, int width, DataGridViewTextBoxCell templateCell)
        {
            var column = new DataGridViewColumn { CellTemplate = templateCell, ReadOnly = readOnly, Name = name, Width = width };
            this.GroupDataGridView.Columns.Add(column);
        }

        /// <summary>
        /// Initialize interface parameter grid
        /// </summary>
        private void DisplayGroupParameters()
        {
            // Suppresses GroupDataGridViewCellValueChanged while rows are written, so filling does
            // not save values back.
            this.gridFilling = true;
            try
            {
                this.GroupDataGridView.Rows.Clear();

                // Rows are indexed by loop because Rows.Clear leaves the grid empty and each Add
                // appends at that index.
                for (int loop = 0; loop < this.recordingGroupMgr.GroupParameterList.Count; loop++)
                {
                    this.GroupDataGridView.Rows.Add(new DataGridViewRow());
                    this.GroupDataGridView.Rows[loop].Tag = this.recordingGroupMgr.GroupParameterList[loop];
                    this.GroupDataGridView.Rows[loop].Cells[ParameterColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].Name;
                    this.GroupDataGridView.Rows[loop].Cells[TypeColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].DisplayedDataType;
                    // For this parameter the stored value is an index into ComboStrings; a value
                    // that does not parse or is out of range leaves the cell empty.
                    if (this.recordingGroupMgr.GroupParameterList[loop].ParameterStartId == 192000L)
                    {
                        int scanClass;
                        if (int.TryParse(this.recordingGroupMgr.GroupParameterList[loop].Value, out scanClass) && (scanClass < this.recordingGroupMgr.GroupParameterList[loop].ComboStrings.Count))
                        {
                            this.GroupDataGridView.Rows[loop].Cells[ValueColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].ComboStrings[scanClass];
                        }
                    }
                    else
                    {
                        this.GroupDataGridView.Rows[loop].Cells[ValueColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].Value;
                    }

                    this.GroupDataGridView.Rows[loop].Cells[DefaultValueColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].DefaultValue;
                    this.GroupDataGridView.Rows[loop].Cells[DescriptionColumnIndex].Value = this.recordingGroupMgr.GroupParameterList[loop].Description;

                    // Changing the tag object for each record in each this.GroupDataGridView cell to an independent object (CellCustomization)
                    foreach (DataGridViewCell dataGridViewCell in this.GroupDataGridView.Rows[loop].Cells)
                    {
                        dataGridViewCell.Tag = new CellCustomisation();
                    }
                }
            }
            finally
            {
                // Reset in finally so a failure while filling does not leave later edits ignored.
                this.gridFilling = false;
            }
        }

        /// <summary>
        /// The contents of a cell has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void GroupDataGridViewCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Cell writes from DisplayGroupParameters would otherwise be saved as user edits.
            if (this.gridFilling)
            {
                return;
            }

            if (e.ColumnIndex != ValueColumnIndex)
            {
                return;
            }

            var paras = this.GroupDataGridView.Rows[e.RowIndex].Tag;

            if (paras == null)
            {
                return;
            }

            // Get the edit value
            var valueText = this.GroupDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

            var para = paras as ParameterEditData;

            // Validate the value data
            if (para != null)
            {

                // The chosen text is turned back into its position in ComboStrings; text that
                // matches no entry leaves para.Value unchanged.
                if (para.ParameterStartId == 192000L)
                {
                    var scanClassIndex = 0;
                    foreach (var scanClass in para.ComboStrings)
                    {
                        if (scanClass == valueText)
                        {
                            para.Value = scanClassIndex.ToString(CultureInfo.InvariantCulture);
                            break;
                        }

                        scanClassIndex++;
                    }
                }
                else
                {
                    switch (para.DisplayedDataType)
                    {
                        case "WSTRING":
                            // remove quotes
                            valueText = valueText.Replace("\"", string.Empty).Trim();

                            // remove characters over max length
                            if (para.ParameterStartId == 207000L)
                            {
                                // Keeps at most MaxGroupNameLength characters, e.g. a 25 character
                                // name becomes its first 20.
                                valueText = string.Join(string.Empty, valueText.Take(MaxGroupNameLength));
                            }

                            // Strings are displayed and edited without the quotes
                            valueText = string.Format(
                                CultureInfo.CurrentCulture,
                                "\"{0}\"", 
                                valueText);
                            break;

                        // Unparseable or out of range input reverts to the stored value.
                        case "USINT":
                        case "UINT":
                            uint theUint;
                            if (!uint.TryParse(valueText, out theUint) || (theUint > (para.DisplayedDataType == "USINT" ? byte.MaxValue : ushort.MaxValue)))
                            {
                                valueText = para.Value;
                            }

                            break;

                        case "REAL":
                            double theDble;
                            if (!double.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out theDble))
                            {
                                valueText = para.Value;
                            }

                            break;

                        case "TIME":
                            // A "t#" prefix, in either case, is needed before the IEC time check.
                            if ((!valueText.StartsWith("t#", StringComparison.OrdinalIgnoreCase)) || (!this.recordingGroupMgr.IsValidIECTime(valueText)))
                            {
                                valueText = para.Value;
                            }

                            break;
                    }

                    // Values that failed validation were replaced by para.Value above, so this
                    // stores either the checked input or the old value.
                    para.Value = valueText;
                }
            }

            // Writes the quoted or reverted text back into the cell; this triggers
            // CellValueChanged again, which repeats the same normalisation.
            this.GroupDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = valueText;

            // If value changed, update the point
            this.recordingGroupMgr.UpdateGroupParameterValue(para);
        }

        /// <summary>
        /// Page is entered in the PLC IDE
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void PageEnter(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.GroupDataGridView.Rows)
            {
                foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                {
                    // Cast is only successful in the case of cells that are part of DataGridView GroupDataGridView - null otherwise
                    var cellCustomisation = dataGridViewCell.Tag as CellCustomisation;
                    if (cellCustomisation != null)
                    {
                        // Set the cell focus
                        cellCustomisation.HasFocus = true;
                    }
                }
            }

            this.GroupDataGridView.Invalidate();
        }

        /// <summary>
        /// Page is left in the PLC IDE
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void PageLeave(object sender, EventArgs e)
        {
            foreach (DataGridViewRow dataGridViewRow in this.GroupDataGridView.Rows)
            {
                foreach (DataGridViewCell dataGridViewCell in dataGridViewRow.Cells)
                {
                    // Cast is only successful in the case of cells that are part of DataGridView GroupDataGridView - null otherwise
                    var cellCustomisation = dataGridViewCell.Tag as CellCustomisation;
                    if (cellCustomisation != null)
                    {
                        // Set the cell focus false
                        cellCustomisation.HasFocus = false;
                    }
                }
            }

            this.GroupDataGridView.Invalidate();
        }

        /// <summary>
        /// Test whether or not the editor's system is online.
        /// </summary>
        /// <returns>True if online; otherwise, false.</returns>
        private bool SystemIsOnline()
        {
            try
            {
                var onlineViewGuid = new Guid("d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84");
                var views = SystemInstances.Engine.Frame.GetViews(onlineViewGuid);
                // The online view is taken to be the one that has any nodes; with no nodes the
                // system counts as offline.
                var onlineView = views.OfType<INavigatorControl>().FirstOrDefault(view => view.AllSVNodes.Length > 0);
                if (onlineView == null)
                {
                    // This is the situation where the system is offline, so no nodes exist in the online view
                    return false;
                }

                var connector = this.frame.GetConnector(this.connectorId, false);
                // Connectors not implementing IConnector9 are treated as offline.
                if (!(connector is IConnector9))
                {
                    return false;
                }

                var thisConnectorNode = onlineView.AllSVNodes.FirstOrDefault(node => node.ObjectGuid == connector.GetDeviceObject().MetaObject.ObjectGuid);
                if (thisConnectorNode == null)
                {
                    return false;
                }

                // Move up to the topmost device node
                while ((thisConnectorNode.Parent != null) && thisConnectorNode.Parent.ObjectType.Name.Contains("DeviceObject"))
                {
                    thisConnectorNode = thisConnectorNode.Parent;
                }

                return (thisConnectorNode != null)
                    && SystemInstances.OnlineMgr.GetOnlineDevice(thisConnectorNode.ObjectGuid).IsConnected;
            }
            catch (NullReferenceException)
            {
                // This will occur when CODESYS is in an indeterminant state.
                return false;
            }
        }

        /// <summary>
        /// When the page has been attached to the PLC IDE.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void PageLoad(object sender, EventArgs e)
        {
            // Removing before adding keeps a single subscription when Load runs more than once.
            SystemInstances.ObjectMgr.ProjectClosing -= this.ObjectMgrProjectClosing;
            SystemInstances.ObjectMgr.ProjectClosing += this.ObjectMgrProjectClosing;
            SystemInstances.OnlineMgr.AfterDeviceLogin -= this.OnlineMgrAfterDeviceLogin;
            SystemInstances.OnlineMgr.AfterDeviceLogin += this.OnlineMgrAfterDeviceLogin;
            SystemInstances.OnlineMgr.AfterDeviceLogout -= this.OnlineMgrAfterDeviceLogout;
            SystemInstances.OnlineMgr.AfterDeviceLogout += this.OnlineMgrAfterDeviceLogout;
        }

        /// <summary>
        /// A PLC IDE project is closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ObjectMgrProjectClosing(object sender, ProjectClosingEventArgs e)
        {
            // We've exited the project, remove everything we've attached
            SystemInstances.ObjectMgr.ProjectClosing -= this.ObjectMgrProjectClosing;
            SystemInstances.OnlineMgr.AfterDeviceLogin -= this.OnlineMgrAfterDeviceLogin;
            SystemInstances.OnlineMgr.AfterDeviceLogout -= this.OnlineMgrAfterDeviceLogout;
        }

        /// <summary>
        /// After the user has logged out the PLC.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnlineMgrAfterDeviceLogout(object sender, OnlineEventArgs e)
        {
            // Editing is allowed only while the device is offline.
            this.GroupDataGridView.Enabled = !this.SystemIsOnline();
        }

        /// <summary>
        /// After the user has logged in to the PLC.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnlineMgrAfterDeviceLogin(object sender, OnlineEventArgs e)
        {
            this.GroupDataGridView.Enabled = !this.SystemIsOnline();
        }
    }
}
