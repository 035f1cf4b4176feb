using System;
namespace License
{
    /// <summary>
    /// The parts of a licence code: groups separated by '-'; a last group T&lt;days&gt; makes the
    /// licence time-boxed.
    /// </summary>
    public class CodeExploded
    {
        private string[] _groups;
        public CodeExploded(string code) { _groups = code.Split('-'); }
        public TimeLicComponent GetTime()
        {
            string last = _groups[_groups.Length - 1];
            int days;
            if (last.StartsWith("T") && int.TryParse(last.Substring(1), out days)) return new TimeBoxedLic(days);
            return new TimeLicComponent();
        }
    }
    /// <summary>
    /// A licence with no time limit.
    /// </summary>
    public class TimeLicComponent { }
    public class TimeBoxedLic : TimeLicComponent
    {
        private int _days;
        public TimeBoxedLic(int days) { _days = days; }
        public TimeSpan getLicensePeriod() { return TimeSpan.FromDays(_days); }
    }
}
