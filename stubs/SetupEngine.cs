// Stand-in for the setup engine's services (Pelrenor.Setup.Engine.Services): the engine's variables are the
// NAME=VALUE arguments the viewer starts with, and the install path is checked on this machine.
namespace Pelrenor.Setup.Engine.Services
{
    using System.Collections.Generic;
    using System.IO;

    public class SetupEngine
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly List<string> errors = new List<string>();

        public SetupEngine(IEnumerable<string> args)
        {
            foreach (var arg in args)
            {
                var pair = arg.Split(new[] { '=' }, 2);
                properties[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }
        }

        // One object serves as the engine and as its install path service.
        public SetupEngine Engine => this;

        public SetupEngine InstallPath => this;

        public string GetEngineProperty(string name)
        {
            return properties.TryGetValue(name, out var value) ? value : "";
        }

        public void SetEngineProperty(string name, string value)
        {
            properties[name] = value;
        }

        public string GetTargetInstallFolder()
        {
            return GetEngineProperty("INSTALLLOCATION");
        }

        // An empty path is not legal and records no message.
        public bool IsLegalPath(string path)
        {
            errors.Clear();
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                errors.Add("The path holds characters that are not allowed.");
            }
            else if (!Path.IsPathRooted(path))
            {
                errors.Add("The path is not a full path.");
            }
            return errors.Count == 0;
        }

        public IEnumerable<string> GetErrors()
        {
            return errors;
        }

        public bool HasEnoughSpace(string path, double bytes)
        {
            return new DriveInfo(Path.GetPathRoot(path)).AvailableFreeSpace >= bytes;
        }
    }
}
