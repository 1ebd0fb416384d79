using System.ComponentModel;

namespace Converter.Tests
{
    public class CommandTests
    {
        // What a conversion changes on a job while the job list shows it: its state, progress, output and, for a
        // folder, the folder's progress and the job of the slide being converted.
        [Theory]
        [InlineData(nameof(Command.Status))]
        [InlineData(nameof(Command.Progress))]
        [InlineData(nameof(Command.ProgressText))]
        [InlineData(nameof(Command.errormessage))]
        [InlineData(nameof(Command.OutputFile))]
        [InlineData(nameof(Command.FolderInfo))]
        [InlineData(nameof(Command.progressCommand))]
        public void TheJobListSeesTheChangesOfAConversion(string property)
        {
            var c = new Command();
            var changed = new List<string>();
            ((INotifyPropertyChanged)c).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            var info = typeof(Command).GetProperty(property);
            object value = info.PropertyType == typeof(ConvertStatus) ? ConvertStatus.InProgress
                : info.PropertyType == typeof(int) ? 50
                : info.PropertyType == typeof(string) ? "changed"
                : new Command();
            info.SetValue(c, value);

            Assert.Equal(new[] { property }, changed);
        }
    }
}
