/*
 * Holds a start and end time as boxed ValueType objects, plus a site ID set that stays null until
 * setList assigns it.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Management;

namespace Wellavio
{
    class timedUserList
    {
        public ValueType startTime, endTime;
        public HashSet<int> timedSitesList;
        public timedUserList(ValueType start, ValueType end)
        {
            startTime = start;
            endTime = end;
        }
        public void setList(HashSet<int> siteIDs)
        {
            timedSitesList = siteIDs;
        }
    }
}
