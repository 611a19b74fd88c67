/*
 * Two settings: a key lifetime as a TimeSpan and an application name.
 */
using System;

namespace ViewModels.Settings
{
    public class DataProtectionOptions
    {
        public TimeSpan DataProtectionKeyLifetime { get; set; }
        public string ApplicationName { get; set; }
    }
}
