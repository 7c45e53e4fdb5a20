/*
 * Keeps the project list lazily. The first read of SlateProjects loads it from
 * SlateProjectDataProvider, and ResetProjects drops it so the next read loads it again.
 */
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using System.Collections.ObjectModel;

namespace Honeywell.SLATE.Common.WPF.Service
{
    public class SlateProjectService
    {
        private ObservableCollection<SlateProject> _slateProjects;

        public SlateProject SelectedProject { get; set; }

        public ObservableCollection<SlateProject> SlateProjects => 
            _slateProjects ?? (_slateProjects = new ObservableCollection<SlateProject>(SlateProjectDataProvider.GetSlateProjects()));

        public void ResetProjects() => _slateProjects = null;

        public void SaveProjects()
        {
            // Reading SlateProjects here reloads the list first if it was reset.
            SlateProjectDataProvider.SaveProjectsAsync(SlateProjects);
        }
    }
}
