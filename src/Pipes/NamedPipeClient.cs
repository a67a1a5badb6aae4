using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Newtonsoft.Json;


namespace ConvenientLib.Pipes
{
    public class NamedPipeClient<TDto, TRes>
    {
        public async Task<TRes> Send(string pipeName, TDto dto)
        {
            var serverMessage = "";
            using (var pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous))
            {
                try
                {
                    await pipeClient.ConnectAsync(1000);

                    using (var writer = new StreamWriter(pipeClient) {AutoFlush = true})
                    {
                        using (var reader = new StreamReader(pipeClient))
                        {
                            var data = JsonConvert.SerializeObject(dto);
                            await writer.WriteLineAsync(data);

                            serverMessage = await reader.ReadLineAsync();
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            return string.IsNullOrEmpty(serverMessage) ? default(TRes) : JsonConvert.DeserializeObject<TRes>(serverMessage);
        }
    }
}
