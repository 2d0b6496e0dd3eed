/*
 * Tree node view model holding an identifier, a parent identifier, a display name and a check
 * state. Each setter stores its value and then raises a property change notification under the
 * property's name. Checking or unchecking the node whose Name matches
 * ParameterImportWindow.AllParametersField also raises AllParametersChecked.
 */
namespace InverterConfig.ViewModels
{
    using System;

    using Resources;
    using UI;

    public class ParameterTypeTreeItem : InverterConfigViewModelBase
    {
        private long treeId;

        private long parentId;

        private string name;

        private bool isChecked;

        public ParameterTypeTreeItem()
        {
        }

        /// <summary>
        /// Raised with this node as sender and empty EventArgs, only from the IsChecked setter.
        /// </summary>
        public event EventHandler AllParametersChecked;

        public long TreeId
        {
            get
            {
                return this.treeId;
            }

            set
            {
                this.treeId = value;
                this.RaisePropertyChanged("TreeId");
            }
        }

        public long ParentId
        {
            get
            {
                return this.parentId;
            }

            set
            {
                this.parentId = value;
                this.RaisePropertyChanged("ParentId");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // The value is stored and announced even when it is unchanged, so re-setting the
                // same state still notifies listeners.
                this.isChecked = value;
                this.RaisePropertyChanged("IsChecked");
                // Name must be set before IsChecked, since a null Name throws here. The event
                // fires for both true and false.
                if (this.Name.Equals(ParameterImportWindow.AllParametersField))
                {
                    // Skips raising the event when no handler is subscribed.
                    if (this.AllParametersChecked != null)
                    {
                        this.AllParametersChecked(this, new EventArgs());
                    }
                }
            }
        }
    }
}
