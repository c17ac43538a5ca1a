/*
 * Names five failure categories, with None as the default zero value.
 */
using System;
using Microsoft.Win32;
using BRITERIO;
using BRITERIO.WebService;

namespace DSCMain
{
    public enum FailureType { None, Admin, OS, Memory, DotNet }
}
