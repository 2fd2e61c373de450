/*
 * Shared delegate and logging enums; LogModule is a flag set, so modules combine with bitwise OR,
 * e.g. UI | Save = 0x0210.
 */
using System;
namespace GardeRen;

public delegate void MasterEntityAfterCreateHandler();

[Flags]
public enum LogModule
{
    None = 0x0000,
    Init = 0x0002,
    Font = 0x0004,
    Resource = 0x0008,
    UI = 0x0010,
    Splash = 0x0020,
    Start = 0x0040,
    Controller = 0x0080,
    AI = 0x0100,
    Save = 0x0200,
    UTrigger = 0x0400,
    Encounter = 0x0800
}

public enum LogType
{
    Debug = 0,
    Warning,
    Error
}

public enum Level
{
    Info = 0,
    Warning,
    Error
}
