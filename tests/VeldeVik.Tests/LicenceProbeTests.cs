using System.Diagnostics;

namespace VeldeVik.Tests
{
    public class LicenceProbeTests
    {
        [Fact]
        public void ProbeExitsWithOneWithoutADicomObjectsLicence()
        {
            var probe = Path.Combine(AppContext.BaseDirectory, "VeldeVik.dll");
            using var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{probe}\"") { UseShellExecute = false });
            Assert.True(process.WaitForExit(60000));
            Assert.Equal(1, process.ExitCode);
        }
    }
}
