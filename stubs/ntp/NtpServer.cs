// Stand-in for the internet time server (time.windows.com) on machines that reach none.
// Not a real NTP server: it answers each client request on 127.0.0.1, UDP port 123, with this
// machine's clock in the transmit timestamp, as a server does. Used by ConvenientLib's tests only;
// /etc/hosts points time.windows.com at 127.0.0.1 (see README).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ConvenientLib.Stubs.Ntp
{
    /// <summary>
    /// 이 컴퓨터의 시계로 NTP 요청에 답하는 대체 시간 서버
    /// </summary>
    public sealed class NtpServer : IDisposable
    {
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const ulong TicksPerSecond = TimeSpan.TicksPerSecond;

        private readonly UdpClient _udp;

        /// <summary>
        /// 127.0.0.1 의 UDP 포트에서 응답 시작
        /// </summary>
        public NtpServer(int port = 123)
        {
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var client = new IPEndPoint(IPAddress.Any, 0);
                    var request = _udp.Receive(ref client);
                    if (request.Length < 48)
                        continue;

                    var reply = new byte[48];
                    reply[0] = (byte)((request[0] & 0x38) | 4); // 요청의 버전, 모드 4 (서버)
                    reply[1] = 1; // stratum
                    Array.Copy(request, 40, reply, 24, 8); // originate = 클라이언트의 transmit
                    var ticks = (ulong)(DateTime.UtcNow - Epoch).Ticks;
                    var seconds = ticks / TicksPerSecond;
                    var fraction = (ticks % TicksPerSecond << 32) / TicksPerSecond;
                    for (var i = 0; i < 4; i++)
                    {
                        reply[32 + i] = reply[40 + i] = (byte)(seconds >> (24 - 8 * i)); // receive, transmit
                        reply[36 + i] = reply[44 + i] = (byte)(fraction >> (24 - 8 * i));
                    }

                    _udp.Send(reply, reply.Length, client);
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // 종료됨
            }
        }

        /// <summary>
        /// 응답 중지
        /// </summary>
        public void Dispose()
        {
            _udp.Close();
        }
    }
}
