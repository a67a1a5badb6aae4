using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ConvenientLib.Common.Utils;
using ConvenientLib.Pipes;
using Xunit;

namespace ConvenientLib.Tests
{
    /// <summary>
    /// 작업 23-24: 이름 있는 파이프, 오류 로그
    /// </summary>
    public class PipeAndLogTests
    {
        public class Sum
        {
            public int A { get; set; }
            public int B { get; set; }
        }

        public class Result
        {
            public int Total { get; set; }
            public int ClientId { get; set; }
        }

        [Fact]
        public async Task NamedPipe_ServerAnswersClient()
        {
            var pipeName = "convenientlib-" + Guid.NewGuid().ToString("N");
            var server = new NamedPipeServer<Sum, Result>().Start(pipeName, (id, dto) => new Result { Total = dto.A + dto.B, ClientId = id });
            var client = new NamedPipeClient<Sum, Result>();

            var first = await client.Send(pipeName, new Sum { A = 2, B = 40 });
            var second = await client.Send(pipeName, new Sum { A = -1, B = 1 });

            Assert.Equal(new[] { 42, 1 }, new[] { first.Total, first.ClientId });
            Assert.Equal(new[] { 0, 2 }, new[] { second.Total, second.ClientId });
            Assert.False(server.IsCompleted);
            Assert.Null(await client.Send(pipeName + "-none", new Sum()));
        }

        [Fact]
        public void LogUtils_SavesLineWithCaller()
        {
            var text = "오류 " + Guid.NewGuid();

            LogUtils.Save(text);

            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", DateTime.Now.ToString("yyyyMMdd") + ".log");
            var line = File.ReadAllLines(file).Single(x => x.Contains(text));
            Assert.Contains($"{typeof(PipeAndLogTests).FullName}.{nameof(LogUtils_SavesLineWithCaller)} : {text}", line);
        }
    }
}
