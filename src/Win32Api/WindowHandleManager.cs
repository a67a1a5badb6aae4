using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ConvenientLib.Win32Api.Enums;
using ConvenientLib.Win32Api.Models;

namespace ConvenientLib.Win32Api
{
    public class WindowHandleManager
    {
        private IntPtr _mainWindowHandle;

        public WindowHandleManager()
        {
        }

        public WindowHandleManager(string lpWindowName)
        {
            SetHandleByWindowName(lpWindowName);
        }

        public IntPtr GetMainWindowHandle()
        {
            return _mainWindowHandle;
        }

        public void SetMainWindowHandle(IntPtr handle)
        {
            _mainWindowHandle = handle;
        }
        
        public void SetHandleByWindowName(string lpWindowName)
        {
            _mainWindowHandle = GetHandleByWindowName(lpWindowName);
        }

        public IntPtr GetHandleByWindowName(string lpWindowName)
        {
            return Win32s.FindWindow(null, lpWindowName);
        }

        public IntPtr GetHandleByClassName(string className)
        {
            return Win32s.FindWindowEx(_mainWindowHandle, IntPtr.Zero, className, null);
        }

        public int GetLvItemsCount(IntPtr handle)
        {
            return Win32s.SendMessage(handle, 0x1004, 0, 0);
        }

        public int GetLvItemsIndexFromText(IntPtr handle, string text, int columnIndex)
        {
            var itemCount = GetLvItemsCount(handle);
            for (var i = 0; i < itemCount; i++)
                if (GetLvItemText(handle, i, columnIndex)?.ToLower() == text?.ToLower())
                    return i;

            return -1;
        }

        public RECT GetRect(IntPtr handle)
        {
            RECT rect;
            Win32s.GetWindowRect(handle, out rect);
            return rect;
        }

        public string GetLvItemText(IntPtr handle, int index, int subIndex)
        {
            Win32s.GetWindowThreadProcessId(handle, out var pid);
            var procHandle = Win32s.OpenProcess(0x0438u, 0, pid);
            var remoteBuf = Win32s.VirtualAllocEx(procHandle, IntPtr.Zero, Marshal.SizeOf(typeof(LVITEM)),
                0x1000u, 0x04);

            var lvitem = new LVITEM();
            lvitem.mask = 0x0001u;
            lvitem.cchTextMax = 256;
            lvitem.iItem = index;
            lvitem.iSubItem = subIndex;
            lvitem.pszText = Win32s.VirtualAllocEx(procHandle, IntPtr.Zero, 512,
                0x1000u, 0x04);

            var tmpPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVITEM)));
            Marshal.StructureToPtr(lvitem, tmpPtr, true);
            Win32s.WriteProcessMemory(procHandle, remoteBuf, tmpPtr, Marshal.SizeOf(typeof(LVITEM)), 0);

            Marshal.FreeHGlobal(tmpPtr);

            Win32s.SendMessage(handle, 0x104B, 0, remoteBuf);

            tmpPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVITEM)));
            Win32s.ReadProcessMemory(procHandle, remoteBuf, tmpPtr, Marshal.SizeOf(typeof(LVITEM)), 0);

            lvitem = (LVITEM) Marshal.PtrToStructure(tmpPtr, typeof(LVITEM));
            Marshal.FreeHGlobal(tmpPtr);

            tmpPtr = Marshal.AllocHGlobal(512);
            Win32s.ReadProcessMemory(procHandle, lvitem.pszText, tmpPtr, 512, 0);
            var message = Marshal.PtrToStringUni(tmpPtr);
            Marshal.FreeHGlobal(tmpPtr);

            Win32s.VirtualFreeEx(procHandle, lvitem.pszText, 0, 0x8000u);
            Win32s.VirtualFreeEx(procHandle, remoteBuf, 0, 0x8000u);
            Win32s.CloseHandle(procHandle);

            return message;
        }

        public void SetSelectIndex(IntPtr handle, int index)
        {
            Win32s.GetWindowThreadProcessId(handle, out var pid);
            var procHandle = Win32s.OpenProcess(0x0438u, 0, pid);
            var remoteBuf = Win32s.VirtualAllocEx(procHandle, IntPtr.Zero, Marshal.SizeOf(typeof(LVITEM)),
                0x1000u, 0x04);


            var lvitem = new LVITEM();
            lvitem.stateMask = 0x0003u;
            lvitem.state = 0x0003u;

            var tmpPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVITEM)));
            Marshal.StructureToPtr(lvitem, tmpPtr, true);
            Win32s.WriteProcessMemory(procHandle, remoteBuf, tmpPtr, Marshal.SizeOf(typeof(LVITEM)), 0);
            Marshal.FreeHGlobal(tmpPtr);


            Win32s.SendMessage(handle, 0x102Bu, new IntPtr(index), remoteBuf);

            Win32s.VirtualFreeEx(procHandle, remoteBuf, 0, 0x8000u);
            Win32s.CloseHandle(procHandle);
        }

        public void GetSelectIndex(IntPtr handle)
        {
            Win32s.GetWindowThreadProcessId(handle, out var pid);
            var procHandle = Win32s.OpenProcess(0x0438u, 0, pid);
            var remoteBuf = Win32s.VirtualAllocEx(procHandle, IntPtr.Zero, Marshal.SizeOf(typeof(LVITEM)),
                0x1000u, 0x04);


            var lvitem = new LVITEM();
            lvitem.stateMask = 0x0003u;
            lvitem.state = 0x0003u;
            lvitem.mask = 0x0003u;

            var tmpPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVITEM)));
            Marshal.StructureToPtr(lvitem, tmpPtr, true);
            Win32s.WriteProcessMemory(procHandle, remoteBuf, tmpPtr, Marshal.SizeOf(typeof(LVITEM)), 0);
            Marshal.FreeHGlobal(tmpPtr);

            Win32s.SendMessage(handle, 0x102Cu, IntPtr.Zero, remoteBuf);

            tmpPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LVITEM)));
            Win32s.ReadProcessMemory(procHandle, remoteBuf, tmpPtr, Marshal.SizeOf(typeof(LVITEM)), 0);

            lvitem = (LVITEM) Marshal.PtrToStructure(tmpPtr, typeof(LVITEM));
            Marshal.FreeHGlobal(tmpPtr);

            Win32s.VirtualFreeEx(procHandle, remoteBuf, 0, 0x8000u);
            Win32s.CloseHandle(procHandle);
        }

        public void WriteText(IntPtr handle, string text)
        {
            Win32s.SendMessage(handle, 0x000C, 0, text);
        }

        public void SendKey(IntPtr handle, WinKeys key)
        {
            var param = 0;

            switch (key)
            {
                case WinKeys.Enter:
                    param = 13;
                    break;
                case WinKeys.Up:
                    param = 38;
                    break;
                case WinKeys.Down:
                    param = 40;
                    break;
            }

            Win32s.PostMessage(handle, 0x100, param, 0);
            Win32s.PostMessage(handle, 0x101, 0, 0);
        }
    }
}
