/*
 * Orders stock entries ascending by the date part of InTime, ProductionTime or LastInTime, or by
 * GroupStockDetailId for any other field name.
 */
using System;
using System.Collections.Generic;

namespace wms.service.Service.StrategyService
{
    public class LocationForStrategyInfoStockComparer : IComparer<LocationForStrategyInfoStock>
    {

        private string _fieldName { get; set; }

        public LocationForStrategyInfoStockComparer(string fieldName)
        {
            _fieldName= fieldName;
        }
        public int Compare(LocationForStrategyInfoStock x, LocationForStrategyInfoStock y)
        {
            switch (_fieldName)
            {
                case "InTime":
                    // Time of day is dropped, so same-day entries compare equal and the unstable
                    // List.Sort may leave them in any order.
                    return x.InTime.Date.CompareTo(y.InTime.Date);

                case "ProductionTime":
                    return x.ProductionTime.Date.CompareTo(y.ProductionTime.Date);

                case "LastInTime":
                    return x.LastInTime.Date.CompareTo(y.LastInTime.Date);
                default: //Id
                    return x.GroupStockDetailId.CompareTo(y.GroupStockDetailId);

            }
        }
    }
}
