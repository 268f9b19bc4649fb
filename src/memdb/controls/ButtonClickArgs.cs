// Part of the program's own control library (memdb.controls).
using System;

namespace memdb.controls
{
    public class ButtonClickArgs : EventArgs
    {
    }
}
