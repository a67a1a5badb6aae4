using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConvenientLib.Utils;
using ConvenientLib.Win32Api;
using ConvenientLib.Win32Api.Enums;
using Xunit;

namespace ConvenientLib.Tests
{
    /// <summary>
    /// 작업 25-29: stubs/win32 의 가짜 데스크톱 위에서 Win32 API 를 쓰는 클래스들
    /// </summary>
    public class Win32Tests
    {
        private const string Stub = "libwin32stub.so";

        [DllImport(Stub)] private static extern void StubReset();
        [DllImport(Stub, CharSet = CharSet.Unicode)] private static extern IntPtr StubCreateWindow(IntPtr parent, string cls, string title, int left, int top, int right, int bottom);
        [DllImport(Stub, CharSet = CharSet.Unicode)] private static extern void StubSetListItem(IntPtr hwnd, int row, int column, string text);
        [DllImport(Stub)] private static extern void StubSetDisplay(int logicalHeight, int physicalWidth, int physicalHeight);
        [DllImport(Stub)] private static extern void StubSetVersion(uint major, uint minor, uint build);
        [DllImport(Stub)] private static extern IntPtr StubGetText(IntPtr hwnd);
        [DllImport(Stub)] private static extern uint StubGetItemState(IntPtr hwnd, int row);
        [DllImport(Stub)] private static extern bool StubIsTopMost(IntPtr hwnd);
        [DllImport(Stub)] private static extern IntPtr StubFrontWindow();
        [DllImport(Stub)] private static extern bool StubGetPosted(IntPtr hwnd, int index, out uint msg, out IntPtr wParam);
        [DllImport(Stub)] private static extern int StubGetMouseEvents(uint[] flags, int max);
        [DllImport(Stub)] private static extern int StubGetOpen(out int blocks);

        public Win32Tests()
        {
            StubReset();
        }

        [Fact]
        public void WindowHandleManager_ReadsAndDrivesAnotherProgramsListView()
        {
            var main = StubCreateWindow(IntPtr.Zero, "MainForm", "주문 목록", 10, 20, 810, 620);
            var list = StubCreateWindow(main, "SysListView32", null, 0, 0, 0, 0);
            string[,] rows = { { "1", "Apple" }, { "2", "배" }, { "3", "Cherry" } };
            for (var i = 0; i < rows.GetLength(0); i++)
            {
                StubSetListItem(list, i, 0, rows[i, 0]);
                StubSetListItem(list, i, 1, rows[i, 1]);
            }
            StubSetListItem(list, 0, 2, new string('가', 300));

            var manager = new WindowHandleManager("주문 목록");
            Assert.Equal(main, manager.GetMainWindowHandle());
            Assert.Equal(list, manager.GetHandleByClassName("SysListView32"));
            Assert.Equal(3, manager.GetLvItemsCount(list));
            Assert.Equal("배", manager.GetLvItemText(list, 1, 1));
            Assert.Equal(2, manager.GetLvItemsIndexFromText(list, "cherry", 1));
            Assert.Equal(-1, manager.GetLvItemsIndexFromText(list, "Banana", 1));
            Assert.Equal(new string('가', 255), manager.GetLvItemText(list, 0, 2)); // 512 바이트 버퍼에 맞춰 잘림

            manager.SetSelectIndex(list, 2);
            Assert.Equal(3u, StubGetItemState(list, 2)); // LVIS_SELECTED | LVIS_FOCUSED
            Assert.Equal(0u, StubGetItemState(list, 1));
            Assert.Equal(0, StubGetOpen(out var blocks)); // 프로세스 핸들과 원격 메모리를 모두 돌려줌
            Assert.Equal(0, blocks);

            var rect = manager.GetRect(main);
            Assert.Equal(new[] { 10, 20, 800, 600 }, new[] { rect.X, rect.Y, rect.Width, rect.Height });

            manager.WriteText(main, "새 제목");
            Assert.Equal("새 제목", Marshal.PtrToStringUni(StubGetText(main)));

            manager.SendKey(main, WinKeys.Enter);
            manager.SendKey(main, WinKeys.Up);
            manager.SendKey(main, WinKeys.Down);
            var keys = new int[3];
            for (var i = 0; i < 6; i++)
            {
                Assert.True(StubGetPosted(main, i, out var msg, out var wParam));
                Assert.Equal(i % 2 == 0 ? 0x100u : 0x101u, msg);
                if (i % 2 == 0)
                    keys[i / 2] = wParam.ToInt32();
            }
            Assert.Equal(new[] { 13, 38, 40 }, keys);
        }

        [Fact]
        public void WinFormUtils_TopMostAndBringToFront()
        {
            var first = StubCreateWindow(IntPtr.Zero, "A", "first", 0, 0, 100, 100);
            var second = StubCreateWindow(IntPtr.Zero, "B", "second", 0, 0, 100, 100);
            Assert.Equal(second, StubFrontWindow());

            WinFormUtils.BringToFront(first);
            Assert.Equal(first, StubFrontWindow());

            WinFormUtils.TopMost(second, true);
            Assert.True(StubIsTopMost(second));
            WinFormUtils.BringToFront(first);
            Assert.Equal(second, StubFrontWindow());

            WinFormUtils.TopMost(second, false);
            Assert.False(StubIsTopMost(second));
            WinFormUtils.BringToFront(first);
            Assert.Equal(first, StubFrontWindow());
        }

        [Fact]
        public void MouseUtils_ClickSendsLeftDownThenUp()
        {
            MouseUtils.Click();

            var flags = new uint[8];
            Assert.Equal(2, StubGetMouseEvents(flags, flags.Length));
            Assert.Equal(new uint[] { 0x0002, 0x0004 }, new[] { flags[0], flags[1] });
        }

        [Fact]
        public void DpiUtils_ScaleFactors()
        {
            var screen = Screen.PrimaryScreen;
            StubSetDisplay(720, screen.Bounds.Width * 3 / 2, 1080);

            Assert.Equal(1.5f, DpiUtils.GetScaleFactor());
            Assert.Equal(1.5m, DpiUtils.GetScaleFactor(screen));
        }

        [Theory]
        [InlineData(10u, 0u, 22631u, "Windows 11")]
        [InlineData(10u, 0u, 19045u, "Windows 10")]
        [InlineData(6u, 1u, 7601u, "Windows 7")]
        public void WinVersionHelper_NameFollowsVersion(uint major, uint minor, uint build, string name)
        {
            StubSetVersion(major, minor, build);

            var info = WinVersionHelper.GetVersionInfo();

            Assert.Equal(name, info.OsName);
            Assert.Equal(new[] { (int)major, (int)minor, (int)build }, new[] { info.MajorVersion, info.MinorVersion, info.BuildNumber });
        }
    }
}
