/*
 * Declares bit flags naming the drag-and-drop events that a data consumer and a data provider may
 * handle, so a set of events can be combined with | and tested with &.
 */
using System;
using System.Windows;

namespace WpfDragAndDropSmorgasbord.DragDropFramework
{
    //*********************************************
    //* DataConsumerActions enumerator
    //*********************************************
    [Flags]
    public enum DataConsumerActions
    {
        DragEnter = 1 << 0,
        DragOver = 1 << 1,
        Drop = 1 << 2,
        DragLeave = 1 << 3,

        None = 0,
        /// <summary>
        /// Combines all four consumer bits, 1|2|4|8 = 15.
        /// </summary>
        AllowDropMask = DragEnter | DragOver | Drop | DragLeave
    }

    //*********************************************
    //* DataProviderActions enumerator
    //*********************************************
    [Flags]
    public enum DataProviderActions
    {
        QueryContinueDrag = 1 << 0,
        GiveFeedback = 1 << 1,
        DoDragDrop_Done = 1 << 2,

        None = 0
    }
}
