/*
 * Code-behind for a window that merges encrypted .enc files into an ImportViewModel. The files can
 * be picked in a multi-select file dialog or dropped onto the window. The view model raises events
 * to ask for the dialog and to report errors or notices, and these are shown as message boxes
 * captioned with the product name. Drag-over checks refuse any drop that holds a non-.enc file.
 * The grid's data is loaded only after the window has rendered.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.UI;
using InverterConfig.ViewModels;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Business;

namespace InverterConfig.Views
{
    public partial class ImportWindow : WindowBase
    {
        private ImportViewModel viewModel;


        public ImportWindow(Connection connection)
        {
            InitializeComponent();
            
            viewModel = new ImportViewModel(connection);

            this.DataContext = viewModel;
            
            viewModel.OpenFileDialogEvent += OnOpenFileDialogEventHandler;
            viewModel.ErrorEncountered += OnMessageBoxDisplayEvent;
            viewModel.NotifyEvent += OnMessageBoxDisplayEvent;
                     
            this.importWindowControl.importButton.Focus();
        }
        
        /// <summary>
        /// Reset to true at the start of every drag-over and cleared when the dragged data is
        /// unusable; it is read only inside that same handler.
        /// </summary>
        private bool dropEnabled = true;

        private void OnOpenFileDialogEventHandler(object sender, EventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();

            // Set filter options and filter index. 
            openFileDialog.DefaultExt = ".enc";
            // With {1} and {3} carrying their own leading pipe, this yields
            // "<EncryptedLicenseFiles> |*.enc|<AllFiles> |*.*", which gives two
            // description/pattern pairs.
            openFileDialog.Filter = string.Format("{0} {1}|{2} {3}", InverterConfig.Resources.Default.EncryptedLicenseFiles, "|*.enc", InverterConfig.Resources.Default.AllFiles, "|*.*");
            openFileDialog.FilterIndex = 0;
            openFileDialog.FileName = string.Empty;
            openFileDialog.InitialDirectory = PathsManager.GetActivationFileDirectory();

            openFileDialog.Title = InverterConfig.Resources.ImportWindow.OpenActivationFileTitle;
            openFileDialog.ValidateNames = true;
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {                
                // FileName is the first selected file, so its folder is remembered and the next
                // dialog opens there.
                PathsManager.SetActivationFileDirectory(Directory.GetParent(openFileDialog.FileName).FullName);
                
                // All selected paths go to the view model, not only the first.
                viewModel.MergeInvertersList(openFileDialog.FileNames);
            }
        }

        private void OnMessageBoxDisplayEvent(object sender, string message, MessageBoxImage icon)
        {
            string caption = AssemblyInformation.ProductName;

            MessageBox.Show(this, message, caption, MessageBoxButton.OK, icon);
        }

        private void OnDropFileImport(object sender, DragEventArgs e)
        {
            string[] files;

            // With autoConvert true, the result is the dropped file paths; as-cast yields null if
            // the data is not a string array.
            files = e.Data.GetData(System.Windows.DataFormats.FileDrop, true) as string[];

            viewModel.MergeInvertersList(files);
        }

        private void OnDragOverFileImport(object sender, DragEventArgs e)
        {
            dropEnabled = true;
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop, true))
            {
                string[] filenames;

                filenames = e.Data.GetData(System.Windows.DataFormats.FileDrop, true) as string[];

                // The extension check is ordinal and case-sensitive, so "a.enc" passes while
                // "a.ENC" or "b.txt" rejects the whole drag. For example, dragging a.enc with
                // b.txt sets the effect to None.
                foreach (var filename in filenames)
                {
                    if (Path.GetExtension(filename) != ".enc")
                    {
                        dropEnabled = false;
                        break;
                    }
                }
            }
            else
            {
                dropEnabled = false;
            }

            // When every file is .enc, Effects is left untouched, so the default drop effect
            // applies.
            if (!dropEnabled)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Loading waits for ContentRendered, so the window is drawn before the grid data is
        /// fetched.
        /// </summary>
        private void windowRendered(object sender, EventArgs e)
        {
            viewModel.LoadDataGridItemsSource();
        }


    }
}
