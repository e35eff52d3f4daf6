/*
 * Minimal employee row of Emp_Id, Emp_Code and Emp_Name, the same names and types as in
 * VzdEmployee.
 */
using System;

namespace WMS.Core.Entity
{
    public class SallCatOutDepotJHYItem
    {
        public Int32 Emp_Id { get; set; }
        public string Emp_Code { get; set; }
        public string Emp_Name { get; set; }
    }
}
