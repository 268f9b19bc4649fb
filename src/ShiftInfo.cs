/*
 * Mutable data holder for a shift: an ID defaulting to -1, four prices defaulting to zero, eight
 * week flags defaulting to true, and a week option.
 */
using System;

namespace taxi
{
    public class ShiftInfo
    {
        public Int64 ShiftAutoID = -1;
        public decimal Price1 = 0;
        public decimal Price2 = 0;
        public decimal Price3 = 0;
        public decimal Price4 = 0;
        public bool Week0 = true;
        public bool Week1 = true;
        public bool Week2 = true;
        public bool Week3 = true;
        public bool Week4 = true;
        public bool Week5 = true;
        public bool Week6 = true;
        public bool WeekAll = true;
        public int WeekOption = 0;
    }
}
