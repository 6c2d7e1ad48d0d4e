// Stands in for the enums of the ADODB COM interop (ADO 2.x), with the members the code uses.
namespace ADODB
{
	public enum AffectEnum { adAffectCurrent = 1 }
	public enum CommandTypeEnum { adCmdUnspecified = -1, adCmdText = 1, adCmdTable = 2 }
	public enum CursorLocationEnum { adUseServer = 2, adUseClient = 3 }
	public enum CursorOptionEnum { adAddNew = 16778240 }
	public enum CursorTypeEnum { adOpenForwardOnly = 0, adOpenKeyset = 1, adOpenDynamic = 2, adOpenStatic = 3 }
	public enum ExecuteOptionEnum { adOptionUnspecified = -1, adExecuteNoRecords = 128 }
	public enum LockTypeEnum { adLockUnspecified = -1, adLockReadOnly = 1, adLockOptimistic = 3 }
	public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }
	public enum ParameterDirectionEnum { adParamInput = 1 }
	public enum SchemaEnum { adSchemaCatalogs = 1, adSchemaColumns = 4, adSchemaTables = 20 }
	public enum DataTypeEnum
	{
		adEmpty = 0, adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7, adBSTR = 8,
		adIDispatch = 9, adError = 10, adBoolean = 11, adVariant = 12, adIUnknown = 13, adDecimal = 14, adTinyInt = 16,
		adUnsignedTinyInt = 17, adUnsignedSmallInt = 18, adUnsignedInt = 19, adBigInt = 20, adUnsignedBigInt = 21,
		adFileTime = 64, adGUID = 72, adBinary = 128, adChar = 129, adWChar = 130, adNumeric = 131, adUserDefined = 132,
		adDBDate = 133, adDBTime = 134, adDBTimeStamp = 135, adChapter = 136, adPropVariant = 138, adVarNumeric = 139,
		adVarChar = 200, adLongVarChar = 201, adVarWChar = 202, adLongVarWChar = 203, adVarBinary = 204, adLongVarBinary = 205
	}
}
