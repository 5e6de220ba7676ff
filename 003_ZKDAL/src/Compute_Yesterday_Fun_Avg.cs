/*
 * Computes one project's average fan-time increase per device from a DataView of readings. The
 * view is filtered to the project's rows. Each row is then folded into a struct_Fan keyed by the
 * device column: the latest-dated reading stays in lastTime_Fan and an earlier one in
 * firstTime_Fan. A counter drop to zero and a drop to a nonzero value are handled separately. The
 * result is the sum of lastTime_Fan minus firstTime_Fan over all devices, divided by the device
 * count. The RowFilter stays set on the caller's view after the method returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;


namespace ZK_DAL
{
    class Compute_Yesterday_Fun_Avg
    {
        #region struct_Fan 类
        /// <summary>
        /// A class rather than a struct, so the dictionary holds references and the assignments
        /// through myDictionary[devicename] change the stored entry in place.
        /// </summary>
        private class struct_Fan
        {
            private int _lastTime_Fan;
            public int lastTime_Fan
            {
                get { return _lastTime_Fan; }
                set { _lastTime_Fan = value; }
            }

            private int _firstTime_Fan;
            public int firstTime_Fan
            {
                get { return _firstTime_Fan; }
                set { _firstTime_Fan = value; }
            }

            private int _year;
            public int year
            {
                get { return _year; }
                set { _year = value; }
            }

            private int _month;
            public int month
            {
                get { return _month; }
                set { _month = value; }
            }

            private int _day;
            public int day
            {
                get { return _day; }
                set { _day = value; }
            }

            // The date (yymmdd) of the reading kept in firstTime_Fan; 0 while it is the latest
            // reading's own first value.
            private int _firstDate;
            public int firstDate
            {
                get { return _firstDate; }
                set { _firstDate = value; }
            }
        }

        #endregion
        /// <summary>
        /// Returns 0 for a null or empty view or for a null or empty project id. The first row seen
        /// for a device supplies both its firstTime_Fan and lastTime_Fan columns. Later rows for
        /// that device contribute only their lastTime_Fan column.
        /// </summary>
        public static float GetYesterday_Fan_Avg(DataView _dv, string _projectid)
        {
            if (_dv == null || _dv.Count == 0)
                return 0f;
            if (string.IsNullOrEmpty(_projectid))
                return 0f;

            // 项目的DataView 只对 指定projectid设备有效
            _dv.RowFilter = "projectid=" + _projectid;

            // 站点变量
            Dictionary<string, struct_Fan> myDictionary = new Dictionary<string, struct_Fan>();

            foreach (DataRowView drv in _dv)
            {
                // 如果 字典 没有该 设备
                if (!myDictionary.Keys.Contains(drv["device"].ToString()))
                {
                    // 创建对象，将测试数据保存到 对象
                    struct_Fan s1 = new struct_Fan();
                    s1.firstTime_Fan = Convert.ToInt32(drv["firstTime_Fan"]);
                    s1.lastTime_Fan = Convert.ToInt32(drv["lastTime_Fan"]);

                    // The date column must hold a byte array. Its hex text is cut into three
                    // two-digit fields that are read as decimal, so int.Parse throws
                    // FormatException if a field holds a hex letter.
                    byte[] hextemp = (byte[])drv["date"];
                    s1.year = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(0, 2));
                    s1.month = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(2, 2));
                    s1.day = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(4, 2));

                    // 将 对象 放到 字典对象
                    myDictionary.Add(drv["device"].ToString(), s1);
                }
                else
                {
                    // 创建对象，将测试数据保存到 对象
                    struct_Fan s1 = new struct_Fan();
                    s1.firstTime_Fan = Convert.ToInt32(drv["firstTime_Fan"]);
                    s1.lastTime_Fan = Convert.ToInt32(drv["lastTime_Fan"]);
                    byte[] hextemp = (byte[])drv["date"];
                    s1.year = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(0, 2));
                    s1.month = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(2, 2));
                    s1.day = int.Parse(Byte_String_Convert.ToHexString(hextemp).Substring(4, 2));

                    string devicename = drv["device"].ToString();
                    // Packs the date into one comparable number: year 1, month 2, day 3 gives
                    // 10000 + 200 + 3 = 10203.
                    int date = s1.year * 10000 + s1.month * 100 + s1.day;
                    int latestDate = myDictionary[devicename].year * 10000 + myDictionary[devicename].month * 100 + myDictionary[devicename].day;
                    // A reading from a later date shifts the stored last value into firstTime_Fan
                    // and keeps the new one as lastTime_Fan, with its date as the latest.
                    if (date > latestDate)
                    {
                        myDictionary[devicename].firstDate = latestDate;
                        myDictionary[devicename].year = s1.year;
                        myDictionary[devicename].month = s1.month;
                        myDictionary[devicename].day = s1.day;
                        // Example: a stored last value of 100 and a newer reading of 150 move 100
                        // into firstTime_Fan, so this device adds 150 - 100 = 50.
                        if (myDictionary[devicename].lastTime_Fan <= s1.lastTime_Fan)
                        {
                            myDictionary[devicename].firstTime_Fan = myDictionary[devicename].lastTime_Fan;
                            myDictionary[devicename].lastTime_Fan = s1.lastTime_Fan;
                        }
                        else
                        {
                            // A newer reading of 0 below the stored value sets firstTime_Fan to 0
                            // and keeps lastTime_Fan. The device then adds its whole stored value,
                            // e.g. 300 - 0 = 300.
                            if (s1.lastTime_Fan == 0)
                            {
                                myDictionary[devicename].firstTime_Fan = 0;
                                myDictionary[devicename].lastTime_Fan = myDictionary[devicename].lastTime_Fan;
                            }
                            if (s1.lastTime_Fan != 0)
                            {
                                // A counter that dropped to a nonzero value is treated as wrapped
                                // at 65535, so firstTime_Fan becomes the old last value minus
                                // 65535 and the difference counts the run past the wrap.
                                myDictionary[devicename].firstTime_Fan = myDictionary[devicename].lastTime_Fan - 65535;
                                myDictionary[devicename].lastTime_Fan = s1.lastTime_Fan;
                            }
                        }
                    }
                    else if (date > myDictionary[devicename].firstDate)
                    {
                        // A reading that is not newer, but newer than the one in firstTime_Fan,
                        // only overwrites firstTime_Fan; older ones are passed over.
                        myDictionary[devicename].firstTime_Fan = s1.lastTime_Fan;
                        myDictionary[devicename].firstDate = date;
                    }
                }
            }
            int sumTime = 0;
            foreach (struct_Fan _sf in myDictionary.Values)
            {
                sumTime = sumTime + (_sf.lastTime_Fan - _sf.firstTime_Fan);
            }
            // An empty dictionary, which happens when the filter matches no rows, returns 0
            // instead of dividing by zero. Otherwise, differences of 50 and 30 over two devices
            // give 80 / 2 = 40.
            if (myDictionary.Count == 0)
                return 0f;
            float value = Convert.ToSingle(sumTime);
            return value / myDictionary.Count;
        }
    }
}
