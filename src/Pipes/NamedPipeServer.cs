using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ConvenientLib.Pipes
{
    public class NamedPipeServer<TDto, TRes>
    {
        private int clientCount;

        public async Task Start(string pipeName, Func<int, TDto, TRes> receive)
        {
            while (true)
            {
                var pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);

                await pipeServer.WaitForConnectionAsync();

                var clientId = Interlocked.Increment(ref clientCount);
                HandleClientAsync(pipeServer, clientId, receive);
            }
        }

        private static async Task HandleClientAsync(NamedPipeServerStream pipeServer, int clientId, Func<int, TDto, TRes> receive)
        {
            try
            {
                using (pipeServer)
                {
                    using (var reader = new StreamReader(pipeServer))
                    {
                        using (var writer = new StreamWriter(pipeServer) {AutoFlush = true})
                        {
                            var received = await reader.ReadLineAsync();
                            var res = receive(clientId, JsonConvert.DeserializeObject<TDto>(received));

                            var data = JsonConvert.SerializeObject(res);
                            await writer.WriteLineAsync(data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"클라이언트 {clientId} 처리 중 오류 발생: {ex.Message}");
            }
            finally
            {
                Console.WriteLine($"클라이언트 {clientId} 연결 종료됨.");
            }
        }
    }
}
