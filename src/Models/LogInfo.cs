using System;

namespace ConvenientLib.Models
{
    public class LogInfo
    {
        public DateTime Date { get; set; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string MethodName { get; set; }
        public string LogText { get; set; }
    }
}
