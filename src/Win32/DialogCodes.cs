namespace WindowStyles.Win32
{
	public enum DialogCodes
	{
		DLGC_WANTARROWS     = 0x0001,      /* Control wants arrow keys         */
		DLGC_WANTTAB        = 0x0002,      /* Control wants tab keys           */
		DLGC_WANTALLKEYS    = 0x0004,      /* Control wants all keys           */
		/// <summary>
		/// DLGC_WANTMESSAGE shares 0x0004 with DLGC_WANTALLKEYS, so the two cannot be told apart.
		/// These are bit flags that are OR-combined in the WM_GETDLGCODE return value.
		/// </summary>
		DLGC_WANTMESSAGE    = 0x0004,      /* Pass message to control          */
		DLGC_HASSETSEL      = 0x0008,      /* Understands EM_SETSEL message    */
		DLGC_DEFPUSHBUTTON  = 0x0010,      /* Default pushbutton               */
		DLGC_UNDEFPUSHBUTTON  = 0x0020,    /* Non-default pushbutton           */
		DLGC_RADIOBUTTON    = 0x0040,      /* Radio button                     */
		DLGC_WANTCHARS      = 0x0080,      /* Want WM_CHAR messages            */
		DLGC_STATIC         = 0x0100,      /* Static item: don't include       */
		DLGC_BUTTON         = 0x2000      /* Button item: can be checked      */
	}
}
