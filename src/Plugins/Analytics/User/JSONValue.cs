/*
 * Lists the six JSON value kinds: string, number, object, array, boolean and null.
 */
using System;

namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
