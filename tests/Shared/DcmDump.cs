// Test helper shared by the test projects: runs dcmtk's dcmdump on a file and returns its exit code and output.
using System.Diagnostics;

namespace Tests.Shared
{
    public static class DcmDump
    {
        /// <param name="options">dcmdump options before the file, e.g. "+E" (errors of the parser to stderr)</param>
        public static (int ExitCode, string Output) Run(string file, string options = "")
        {
            var start = new ProcessStartInfo("dcmdump", $"{options} \"{file}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using Process process = Process.Start(start);
            Task<string> error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output + error.Result);
        }
    }
}
