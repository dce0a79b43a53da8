/*
 * Lists the main items with fixed integer values: None is -1, and the rest run from Monitor at 0
 * to CloseAP at 9 without gaps.
 */
using System;

namespace DCv2
{
    //*********************************************
    //* Enum Enum_MainItem
    //*********************************************
    public enum Enum_MainItem
    {
	    None = -1,
	    Monitor = 0,
	    Monitor_Center = 1,
	    Gear = 2,
	    Coreliquid = 3,
	    Features = 4,
	    Support = 5,
	    My_Device = 6,
	    Setting = 7,
	    Utility = 8,
        CloseAP = 9
    }
}
