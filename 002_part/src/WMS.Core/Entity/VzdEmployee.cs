/*
 * Employee row with code, name, phone, Py_Code and department id, code and name;
 * SallCatOutDepotJHYItem holds the first three of these fields.
 */
using System;

namespace WMS.Core.Entity
{
    public class VzdEmployee
    {
        public Int32 Emp_Id { get; set; }
        public string Emp_Code { get; set; }
        public string Emp_Name { get; set; }
        public string Tell { get; set; }
        public string Py_Code { get; set; }
        public Int32 Dept_Id { get; set; }
        public string Dept_Code { get; set; }
        public string Dept_Name { get; set; }
    }
}
