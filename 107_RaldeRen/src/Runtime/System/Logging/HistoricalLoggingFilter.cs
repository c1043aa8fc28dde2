/*
 * Holds optional criteria for a historical log query; LoggingManager turns the lists and time
 * bounds into clauses, and a null value adds no condition.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime.System.Logging
{
    public class HistoricalLoggingFilter
    {
        public IList<string> CategoryNames { get; set; }

        public IList<string> ClientMachines { get; set; }

        public IList<string> EventNames { get; set; }
        
        public IList<string> FileNames { get; set; }

        public DateTime? MaxTime { get; set; }

        public IList<string> Servers { get; set; }

        public DateTime? MinTime { get; set; }

        public IList<string> Users { get; set; }
    }
}
