using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ConvenientLib.Utils
{
    public static class DateTimeUtils
    {
        public static DateTime SeoulNow
        {
            get
            {
                try
                {
                    var ipEndPoint = new IPEndPoint(Dns.GetHostAddresses("time.windows.com")[0], 123);
                    var ntpData = new byte[48];
                    ntpData[0] = 0x1B;

                    using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                    {
                        socket.SendTimeout = 1000;
                        socket.ReceiveTimeout = 1000;
                        socket.Connect(ipEndPoint);
                        socket.Send(ntpData);
                        socket.Receive(ntpData);
                    }

                    ulong intPart = (ulong) ntpData[40] << 24 | (ulong) ntpData[41] << 16 | (ulong) ntpData[42] << 8 |
                                    (ulong) ntpData[43];
                    var fractPart = (ulong) ntpData[44] << 24 | (ulong) ntpData[45] << 16 | (ulong) ntpData[46] << 8 |
                                    (ulong) ntpData[47];
                    var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;

                    var time = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    time = time.AddMilliseconds((long) milliseconds);
                    var tzInfo = TimeZoneInfo.FindSystemTimeZoneById("Korea Standard Time");
                    return TimeZoneInfo.ConvertTimeFromUtc(time, tzInfo);
                }
                catch
                {
                    return DateTime.Now;
                }
            }
        }

        public static List<DateTime> GetDateTimesByRanges(List<(DateTime start, DateTime end)> dateRanges)
        {
            var uniqueDates = new HashSet<DateTime>();

            foreach (var (start, end) in dateRanges)
            for (var date = start; date <= end; date = date.AddDays(1))
                uniqueDates.Add(date);

            return uniqueDates.OrderBy(x => x).ToList();
        }

        public static List<(DateTime Start, DateTime End)> GetDateTimeRangesByList(List<DateTime> dateTimes)
        {
            var result = new List<(DateTime, DateTime)>();
            DateTime start = default;

            for (var i = 0; i < dateTimes.Count; i++)
            {
                var current = dateTimes[i];
                var nextDate = i != dateTimes.Count - 1 ? dateTimes[i + 1] : default(DateTime);

                if (start == default(DateTime))
                {
                    start = current;
                    if (nextDate != current.AddDays(1))
                    {
                        result.Add((start, start));
                        start = default;
                    }
                }
                else
                {
                    if (nextDate != current.AddDays(1))
                    {
                        result.Add((start, current));
                        start = default;
                    }
                }
            }

            return result;
        }
    }
}
