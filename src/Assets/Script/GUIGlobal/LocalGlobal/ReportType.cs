namespace GUIGlobal
{
    public enum ReportType
    {
        /// <summary>
        /// Values are explicit; per their comments, Start and End mark the beginning and end of a
        /// map.
        /// </summary>
        Report_Start = 0,						//地图开始
	    Report_onHook = 1,						//上钩士兵
	    Report_onSendKill = 2,					//配兵击杀
	    Report_End = 3							//地图结束
    }
}
