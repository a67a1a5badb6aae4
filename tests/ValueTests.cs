using System;
using System.Collections.Generic;
using System.Data;
using ConvenientLib.Caches;
using ConvenientLib.Common.Converts;
using ConvenientLib.Common.Cryption;
using ConvenientLib.Common.Extensions;
using ConvenientLib.Stubs.Ntp;
using ConvenientLib.URIs;
using ConvenientLib.Utils;
using Xunit;

namespace ConvenientLib.Tests
{
    /// <summary>
    /// 작업 5-15: 캐시, 변환, 해시, 날짜, 데이터 읽기
    /// </summary>
    public class ValueTests
    {
        private struct Sample
        {
            public int Id;
            public double Value;
            public short Flag;
        }

        [Fact]
        public void CacheManager_AddGetAndExpiry()
        {
            var cache = CacheManager.Instance;
            cache.Add("cache-test-live", 42);
            cache.Add("cache-test-old", "gone", DateTimeOffset.Now.AddSeconds(-1));

            Assert.Equal(42, cache.Get<int>("cache-test-live"));
            Assert.True(cache.TryGetValue<int>("cache-test-live", out var value));
            Assert.Equal(42, value);
            Assert.False(cache.TryGetValue<string>("cache-test-old", out _));
            Assert.False(cache.TryGetValue<string>("cache-test-never", out var none));
            Assert.Null(none);
            Assert.Equal(0, cache.Get<int>("cache-test-never"));

            new CacheManager().Dispose();
            cache.Add("cache-test-after", 7);
            Assert.Equal(7, cache.Get<int>("cache-test-after"));
        }

        [Fact]
        public void ConvertEx_SizesAndStructBytes()
        {
            Assert.Equal("1 Bytes", ConvertEx.BytesToSize(1));
            Assert.Equal("1 KB", ConvertEx.BytesToSize(1024));
            Assert.Equal("1.5 KB", ConvertEx.BytesToSize(1536));
            Assert.Equal("3 GB", ConvertEx.BytesToSize(3L * 1024 * 1024 * 1024));

            var sample = new Sample { Id = 7, Value = 2.5, Flag = -3 };
            var bytes = ConvertEx.ConvertToByteArray(sample);
            Assert.Equal(24, bytes.Length);
            Assert.Equal(sample, ConvertEx.ConvertToObject<Sample>(bytes));
        }

        [Fact]
        public void Encrypt_PublishedDigestsOfAbc()
        {
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", Encrypt.Sha256("abc"));
            Assert.Equal("DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F", Encrypt.Sha5121("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Encrypt.Md5("abc"));
        }

        [Fact]
        public void Base64_Utf8RoundTrip()
        {
            Assert.Equal("7JWI64WVIGFiYw==", Base64.Encode("안녕 abc"));
            Assert.Equal("안녕 abc", Base64.Decode("7JWI64WVIGFiYw=="));
        }

        [Fact]
        public void URIParameterCollection_EscapedQueryString()
        {
            var parameters = new URIParameterCollection { { "q", "a b" }, { "name", "홍길동" }, { "expr", "1+2=3&4" } };

            Assert.Equal("q=a%20b&name=%ED%99%8D%EA%B8%B8%EB%8F%99&expr=1%2B2%3D3%264", parameters.GetParameterString());
        }

        [Fact]
        public void DapperUtil_WritesParametersIntoSql()
        {
            var at = new DateTime(2026, 12, 11, 9, 30, 0);
            var sql = DapperUtil.FormatSql(
                "SELECT * FROM T WHERE Name = @Name AND Id = @Id AND Ids = @IdList AND At = @At AND Ok = @Ok AND Memo = @Memo",
                new { Name = "O'Brien", Id = 7, IdList = 8, At = at, Ok = true, Memo = (string)null });

            Assert.Equal($"SELECT * FROM T WHERE Name = 'O''Brien' AND Id = 7 AND Ids = 8 AND At = '{at}' AND Ok = 1 AND Memo = NULL", sql);
        }

        [Fact]
        public void DateTimeUtils_RangesAndDates()
        {
            var d = new DateTime(2026, 12, 1);

            var dates = DateTimeUtils.GetDateTimesByRanges(new List<(DateTime, DateTime)> { (d.AddDays(2), d.AddDays(3)), (d, d.AddDays(2)) });
            Assert.Equal(new[] { d, d.AddDays(1), d.AddDays(2), d.AddDays(3) }, dates);

            var ranges = DateTimeUtils.GetDateTimeRangesByList(new List<DateTime> { d, d.AddDays(2), d.AddDays(3), d.AddDays(4), d.AddDays(6) });
            Assert.Equal(new List<(DateTime, DateTime)> { (d, d), (d.AddDays(2), d.AddDays(4)), (d.AddDays(6), d.AddDays(6)) }, ranges);
        }

        [Fact]
        public void DateTimeUtils_SeoulNowFromTimeServer()
        {
            using (new NtpServer())
            {
                var seoul = DateTimeUtils.SeoulNow;

                Assert.InRange((seoul - DateTime.UtcNow.AddHours(9)).TotalSeconds, -5, 5);
            }
        }

        [Fact]
        public void StringToDate_ByLength()
        {
            var today = DateTime.Today;

            Assert.Equal(today.AddHours(9).AddMinutes(30), "0930".ToDateTime());
            Assert.Equal(today.AddHours(9).AddMinutes(30).AddSeconds(15), "093015".ToDateTime());
            Assert.Equal(new DateTime(2026, 12, 11), "20261211".ToDateTime());
            Assert.Equal(new DateTime(2026, 12, 11, 9, 30, 0), "202612110930".ToDateTime());
            Assert.Equal(new DateTime(2026, 12, 11, 9, 30, 15), "20261211093015".ToDateTime());
            Assert.Equal(default, "2026121".ToDateTime());
        }

        [Fact]
        public void ArrayGet_InRangeOrDefault()
        {
            var values = new[] { "a", "b" };

            Assert.Equal("b", values.Get(1));
            Assert.Null(values.Get(2));
            Assert.Null(((string[])null).Get(0));
        }

        [Fact]
        public void DataReaderAndDataRow_ColumnsAndTypedValues()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            table.Columns.Add("Score", typeof(double));
            table.Rows.Add("Kim", 30, DBNull.Value);

            using (var reader = table.CreateDataReader())
            {
                Assert.True(reader.Read());
                Assert.True(reader.HasColumn("name"));
                Assert.False(reader.HasColumn("Missing"));
                Assert.True(reader.HasColumn("AGE", out var index));
                Assert.Equal(1, index);
                Assert.False(reader.HasColumn("Missing", out index));
                Assert.Equal(-1, index);

                Assert.Equal("Kim", reader.Get("Name"));
                Assert.Null(reader.Get("Score"));
                Assert.Equal(30, reader.Get<int>("Age"));
                Assert.Equal(0d, reader.Get<double>("Score"));
                Assert.Equal("", reader.Get<string>("Missing"));
                Assert.Equal(0L, reader.Get<long>("Missing"));
                Assert.Null(reader.Get<object>("Missing"));
            }

            var row = table.Rows[0];
            Assert.Equal("Kim", row.Get<string>("Name"));
            Assert.Equal(30, row.Get<int>("Age"));
            Assert.Equal(0m, row.Get<decimal>("Score"));
            Assert.Equal("", row.Get<string>("Missing"));
            Assert.Null(row.Get<object>("Missing"));
        }
    }
}
