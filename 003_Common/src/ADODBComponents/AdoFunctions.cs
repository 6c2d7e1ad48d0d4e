/*
 * Converts ADO data types to .NET types and back, and a field's value to its mapped .NET type.
 * AdoField.Type uses the first direction, and AdoElementsWithOper.Create uses the second. The two
 * mappings are not inverses. For example, string goes to adChar and back to string, DateTime goes
 * to adDBTime, and double, Guid and object have no reverse entry, so they throw.
 */
using System;

namespace ADODBComponents
{
    public class AdoFunctions
    {
        /// <summary>
        /// Many ADO types map to one .NET type. adSingle widens to double, the unsigned types go to
        /// the signed type of the listed width, and adChapter goes to long. Any other value reaches
        /// the default and throws ArgumentException naming "type".
        /// </summary>
        public static Type ConvertADOTypeToSystem(ADODB.DataTypeEnum type)
        {
            switch (type)
            {
                case ADODB.DataTypeEnum.adEmpty:
                    return typeof(DBNull);
                case ADODB.DataTypeEnum.adBoolean:
                    return typeof(bool);
                case ADODB.DataTypeEnum.adSmallInt:
                case ADODB.DataTypeEnum.adInteger:
                case ADODB.DataTypeEnum.adError:
                case ADODB.DataTypeEnum.adTinyInt:
                case ADODB.DataTypeEnum.adUnsignedTinyInt:
                case ADODB.DataTypeEnum.adUnsignedSmallInt:
                case ADODB.DataTypeEnum.adUnsignedInt:
                    return typeof(int);
                case ADODB.DataTypeEnum.adBigInt:
                case ADODB.DataTypeEnum.adUnsignedBigInt:
                case ADODB.DataTypeEnum.adChapter:
                    return typeof(long);
                case ADODB.DataTypeEnum.adSingle:
                case ADODB.DataTypeEnum.adDouble:
                    return typeof(double);
                case ADODB.DataTypeEnum.adCurrency:
                case ADODB.DataTypeEnum.adDecimal:
                case ADODB.DataTypeEnum.adNumeric:
                case ADODB.DataTypeEnum.adVarNumeric:
                    return typeof(decimal);
                case ADODB.DataTypeEnum.adBSTR:
                case ADODB.DataTypeEnum.adChar:
                case ADODB.DataTypeEnum.adWChar:
                case ADODB.DataTypeEnum.adVarChar:
                case ADODB.DataTypeEnum.adLongVarChar:
                case ADODB.DataTypeEnum.adVarWChar:
                case ADODB.DataTypeEnum.adLongVarWChar:
                    return typeof(string);
                case ADODB.DataTypeEnum.adDate:
                case ADODB.DataTypeEnum.adFileTime:
                case ADODB.DataTypeEnum.adDBDate:
                case ADODB.DataTypeEnum.adDBTime:
                case ADODB.DataTypeEnum.adDBTimeStamp:
                    return typeof(DateTime);
                case ADODB.DataTypeEnum.adGUID:
                    return typeof(Guid);
                case ADODB.DataTypeEnum.adBinary:
                case ADODB.DataTypeEnum.adVarBinary:
                case ADODB.DataTypeEnum.adLongVarBinary:
                    return typeof(byte[]);
                case ADODB.DataTypeEnum.adIDispatch:
                case ADODB.DataTypeEnum.adVariant:
                case ADODB.DataTypeEnum.adIUnknown:
                case ADODB.DataTypeEnum.adUserDefined:
                case ADODB.DataTypeEnum.adPropVariant:
                    return typeof(object);
                default:
                    throw new ArgumentException("Unknown type", "type");
            }
        }

        /// <summary>
        /// Compares exact types, so int? or any type not listed throws ArgumentException.
        /// </summary>
        public static ADODB.DataTypeEnum ConvertSystemTypeToAdo(Type type)
        {
            if (type == typeof(DBNull))
                return ADODB.DataTypeEnum.adEmpty;
            if (type == typeof(bool))
                return ADODB.DataTypeEnum.adBoolean;
            if (type == typeof(int))
                return ADODB.DataTypeEnum.adInteger;
            if (type == typeof(long))
                return ADODB.DataTypeEnum.adBigInt;
            if (type == typeof(decimal))
                return ADODB.DataTypeEnum.adDecimal;
            if (type == typeof(string))
                return ADODB.DataTypeEnum.adChar;
            if (type == typeof(DateTime))
                return ADODB.DataTypeEnum.adDBTime;
            if (type == typeof(byte[]))
                return ADODB.DataTypeEnum.adBinary;
            throw new ArgumentException("Unknown type", "type");
        }
        
        
        /// <summary>
        /// Returns an empty string for DBNull and for any failure, so callers cannot tell a null,
        /// an empty string and an error apart. For example, an adUnsignedInt value of 3000000000
        /// maps to int, ChangeType overflows, and the result is "". An adSingle 1.5 comes back as
        /// the double 1.5.
        /// </summary>
        public static object ConvertADOValueToSystem(ADODB.Field field)
        {
            try
            {
                if (field.Value == System.DBNull.Value)
                    return string.Empty;
                
                Type tipo = ConvertADOTypeToSystem(field.Type);

                return Convert.ChangeType(field.Value,tipo);
            }
            catch
            {
                return string.Empty;
            }
            
        }
    }
}
