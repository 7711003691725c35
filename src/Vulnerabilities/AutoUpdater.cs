using System;

namespace Platform
{
	class AssemblyInfoAttribute : Attribute {
		public AssemblyInfoAttribute(string str){
		}
	}

    public class AppConfig
    {
        public static bool DebugLogging = false;
        public static string LogDirectory = Environment.ExpandEnvironmentVariables("%systemroot%") + "\\_ScriptingFramework\\Logs";
        public static string RegistryConfigKey = "SOFTWARE\\ScriptingFramework\\Config";
    }
}
