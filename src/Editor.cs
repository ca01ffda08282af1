using System;
using _3S.CoDeSys.DeviceEditor;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// OEM editor class for displaying BriraLia data recording group page.
    /// </summary>
    public class Editor : IConnectorEditor, IBaseDeviceEditor, IDisposable
    {
        private IConnectorEditorFrame frame;
        private int connectorId;
        private Page page;

        /// <summary>
        /// Gets or sets the editor frame.
        /// </summary>
        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get { return this.frame; }
            set { this.frame = value; }
        }

        /// <summary>
        /// Gets or sets the connector ID.
        /// </summary>
        public int ConnectorId
        {
            get { return this.connectorId; }
            set { this.connectorId = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to hide the parameter list.
        /// </summary>
        public bool HideGenericEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the editor pages - used to allow OEM Vendors to define specific layouts.
        /// </summary>
        public IEditorPage[] Pages
        {
            get
            {
                if (this.page == null)
                {
                    // Before the first Reload no page exists, so the frame gets an empty array
                    // instead of null.
                    return new IEditorPage[] { };
                }

                return new IEditorPage[]
                {
                    this.page
                };
            }
        }

        /// <summary>
        /// Gets filter for parameter editor.
        /// </summary>
        /// <returns>Delegate for parameter editing filter.</returns>
        public HideParameterDelegate GetParameterFilter()
        {
            // No filter needed for this editor 
            return null;
        }

        /// <summary>
        /// Load editor configuration.
        /// </summary>
        public void Reload()
        {
            // The page is created once; later calls only refill the grid from the manager.
            if (this.page == null)
            {
                this.page = new Page(this.frame, this.connectorId);
                // SetEditor must run before Reload, since DisplayGroupParameters reads from the
                // manager it creates.
                this.page.SetEditor();
            }

            this.page.Reload();
        }

        /// <summary>
        /// Save editor configuration.
        /// </summary>
        /// <param name="commit">Whether or not to commit the configuration when saving [unused].</param>
        public void Save(bool commit)
        {
        }

        /// <summary>
        /// Dispose the editor.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);    // Dispose of managed & unmanaged resources
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the editor.
        /// </summary>
        /// <param name="disposing">Whether or not disposal is specified.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the page is released; the editor holds no other disposable state.
            if (disposing && (this.page != null))
            {
                this.page.Dispose();
            }
        }
    }
}
