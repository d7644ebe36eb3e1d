/*
 * Tests for the activity log view model. Each test writes an XML list of log entries into its own
 * temporary folder, points a new view model at that folder through AppPath and calls
 * Instance_LoadLogs. The tests then check the loaded entries and the event, date sorting in both
 * directions under two cultures, and that loading again after the file is removed gives an empty
 * list.
 */
using BriveDorModels.ActivityLog;
using LanvaRen.ViewModels.ActivityLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

public class ActivityLogTests : IDisposable
{
    /// <summary>
    /// A new GUID for each test class instance gives every test its own log file; Dispose removes
    /// the folder and its contents.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "ActivityLogTests_" + Guid.NewGuid().ToString("N"));

    public ActivityLogTests()
    {
        Directory.CreateDirectory(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    private static string Stamp(DateTime when)
    {
        // Stamps use the current culture's short date and long time patterns, so the text depends
        // on which culture is current when Stamp runs.
        DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
        return when.ToString(format.ShortDatePattern + " " + format.LongTimePattern, CultureInfo.CurrentCulture);
    }

    private ActivityLogWindowViewModel WriteLog(params ActivityLogWindowDetails[] entries)
    {
        using (FileStream stream = File.Create(Path.Combine(folder, "ActivityLog.xml")))
        {
            new XmlSerializer(typeof(List<ActivityLogWindowDetails>)).Serialize(stream, entries.ToList());
        }
        // The folder is passed with a trailing separator, and the view model is expected to read
        // the ActivityLog.xml written above from it.
        return new ActivityLogWindowViewModel { AppPath = folder + Path.DirectorySeparatorChar };
    }

    [Fact]
    public void LoadLogs_ReadsEntriesFromFileAndRaisesEvent()
    {
        string stamp = Stamp(new DateTime(2024, 3, 5, 14, 7, 9));
        ActivityLogWindowViewModel vm = WriteLog(
            new ActivityLogWindowDetails { Operation = "Backup", Status = "Completed", DateTime = stamp, Summary = "sum", Details = "det" });
        int raised = 0;
        vm.ActivityLogEvent += () => raised++;

        vm.Instance_LoadLogs();

        ActivityLogWindowDetails entry = Assert.Single(vm.LogItems);
        Assert.Equal("Backup", entry.Operation);
        Assert.Equal(stamp, entry.DateTime);
        Assert.Equal("sum", entry.Summary);
        Assert.Equal("det", entry.Details);
        Assert.Equal(1, raised);
    }

    [Theory]
    [InlineData("")]
    [InlineData("ko-KR")]
    public void SortLogItems_OrdersByDateBothWays(string culture)
    {
        CultureInfo previous = CultureInfo.CurrentCulture;
        // Under the invariant culture the stamps read 12/31/2023, 01/02/2024 and 01/10/2024, so
        // plain string order would put the oldest last; getting a, b, c needs ordering by date.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            string older = Stamp(new DateTime(2023, 12, 31, 23, 0, 0));
            string middle = Stamp(new DateTime(2024, 1, 2, 8, 0, 0));
            string newer = Stamp(new DateTime(2024, 1, 10, 9, 30, 0));
            ActivityLogWindowViewModel vm = WriteLog(
                new ActivityLogWindowDetails { Operation = "b", DateTime = middle },
                new ActivityLogWindowDetails { Operation = "a", DateTime = older },
                new ActivityLogWindowDetails { Operation = "c", DateTime = newer });
            vm.Instance_LoadLogs();

            vm.SortLogItems("DescendingOrder");
            Assert.Equal(new[] { "c", "b", "a" }, vm.LogItems.Select(item => item.Operation));

            vm.SortLogItems("AscendingOrder");
            Assert.Equal(new[] { "a", "b", "c" }, vm.LogItems.Select(item => item.Operation));
        }
        finally
        {
            // CurrentCulture stays set on the thread, so it is restored even when an assertion
            // fails.
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public void LoadLogs_AbsentFileGivesEmptyList()
    {
        ActivityLogWindowViewModel vm = WriteLog(new ActivityLogWindowDetails { Operation = "Backup", DateTime = Stamp(DateTime.Now) });
        vm.Instance_LoadLogs();
        // The first load fills LogItems, so the empty result after the delete shows that a reload
        // replaces earlier entries instead of keeping them.
        File.Delete(Path.Combine(folder, "ActivityLog.xml"));

        vm.Instance_LoadLogs();

        Assert.Empty(vm.LogItems);
    }
}
