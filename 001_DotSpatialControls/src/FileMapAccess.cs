/*
 * Flag values for read and write access to a file mapping.
 */
using System;

namespace DotSpatial.Controls
{
    [Flags]
    internal enum FileMapAccess
    {
        FILE_MAP_WRITE = 2,
        FILE_MAP_READ = 4
    }
}
