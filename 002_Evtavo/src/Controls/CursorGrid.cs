/*
 * A Grid that switches its pointer cursor when the IsHideCursor property changes. True applies a
 * cursor loaded from an executable module's resources, and false restores the cursor captured
 * earlier. Both cursors are static fields shared by every instance and filled in by the first
 * constructor call, which also calls a native DLL export before loading the module cursor.
 */
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Runtime.InteropServices;

namespace Evtavo.Controls;

public class CursorGrid : Grid
{
    /// Return Type: int
    ///uResourceId: UINT
    ///resourceIndex: UINT
    [DllImport(@"dllresource.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int TestExport(
    int uResourceId,
    int resourceIndex);
    public static void LoadDllResource()
    {
        // Calls the native export with fixed arguments and discards its integer result.
        TestExport(1, 2);
    }

    private static InputCursor CursorUniformIcon = null;
    private static InputCursor CursorArrow = null;
    /// <summary>
    /// Exposes the protected ProtectedCursor publicly for reading and writing.
    /// </summary>
    public InputCursor Cursor
    {
        get { return ProtectedCursor; }
        set { ProtectedCursor = value; }
    }

    /// <summary>
    /// The change callback runs only when the value actually changes, so setting false on a new
    /// grid leaves its cursor as it is.
    /// </summary>
    public static readonly DependencyProperty IsHideCursorProperty = DependencyProperty.Register(nameof(IsHideCursor), typeof(bool), typeof(CursorGrid), new PropertyMetadata(false,
        (DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        {
            if ((bool)e.NewValue)
                ChangeCursor((CursorGrid)d, CursorUniformIcon);
            else ChangeCursor((CursorGrid)d, CursorArrow);
        }));
    public bool IsHideCursor
    {
        get { return (bool)GetValue(IsHideCursorProperty); }
        set { SetValue(IsHideCursorProperty, value); }
    }

    public CursorGrid()
    {
        // Only the first construction loads the native DLL and the module cursor; later instances
        // reuse the static value.
        if (CursorUniformIcon == null)
        {
            LoadDllResource(); // Load the resource dll
            CursorUniformIcon = InputDesktopResourceCursor.CreateFromModule("BaoMiHua.exe", 122);
        }

        if (CursorArrow == null)
        {
            // Stores whatever ProtectedCursor the first instance has at construction, and every
            // instance restores that value when IsHideCursor becomes false.
            CursorArrow = ProtectedCursor;
        }
    }

    public static void ChangeCursor(CursorGrid grid, InputCursor cursor)
    {
        grid.ProtectedCursor = cursor;
    }

}
