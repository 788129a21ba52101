using System;
using System.Data;

namespace TelleTec
{
    /// <summary>
    /// Класс для работы с числами
    /// </summary>
    public class GrMath
    {
        /// <summary>
        /// HEX to DEC  ===> hexNumber for example = 74FF80
        /// </summary>
        /// <returns>Строковое представление числа LONG.</returns>
        public string HexToDec(string anyHexNumb)
        {
            // Returns the text "-1" for empty input or for 16 or more digits, so callers cannot
            // tell this from a real result. Null input throws on Length.
            if ((anyHexNumb != ""))
                if (anyHexNumb.Length < 16)
                {
                    // Convert.ToInt64 with base 16 accepts upper or lower case digits and throws
                    // FormatException on any other character. Example: "74FF80" gives "7667584".
                    return System.Convert.ToInt64(anyHexNumb, 16).ToString();
                }
                else return "-1" ;
            else return "-1";
        }
        /// <summary>
        /// The result is never negative, so "FFFFFFFF" gives 4294967295 and -1 is left to mean
        /// empty or too long input.
        /// </summary>
        public Int64 HexToDecUInt(string anyHexNumb)
        {
            if ((anyHexNumb != ""))
                if (anyHexNumb.Length < 16)
                {
                    return System.Convert.ToInt64(anyHexNumb, 16);
                }
                else return -1;
            else return -1;
        }


        public string HexToBin(string hexNumb)
        {
            // The result has no leading zeros ("0F" gives "1111"), so callers that need a fixed
            // width must pad it themselves.
            return System.Convert.ToString(System.Convert.ToInt64(hexNumb, 16), 2);
        }

        public decimal BinToDec(string anyBinNumb)
        {
            
            
            // Empty input gives 0 rather than an error; other text that is not binary throws from
            // Convert.
            if ((anyBinNumb != ""))
            {
                return System.Convert.ToInt64(anyBinNumb, 2);
            }
            else
            {
                return 0;
            }
        }

        public string BinToHex(string binNumb)
        {
            // Uses ToInt32, so input is limited to 32 bits. The hex result is lower case with no
            // leading zeros: "1010000000000001" gives "a001".
            return System.Convert.ToString(System.Convert.ToInt32(binNumb, 2), 16);
        }
        public string DecToHex(decimal anyDecNumb)
        {
            // Convert.ToInt64(decimal) rounds fractions to the nearest even integer before the
            // conversion. A negative value comes out as 16 digits of two's complement.
            return System.Convert.ToString(System.Convert.ToInt64(anyDecNumb), 16);

        }
        public string DecToBin(decimal anyDecNumb)
        {
            return System.Convert.ToString(System.Convert.ToInt64(anyDecNumb), 2);
        }

        /// <summary>
        /// Writes each ASCII byte in decimal followed by a space, including after the last one.
        /// Characters outside ASCII become 63, the '?' replacement.
        /// </summary>
        public string SimbToAsciiDec(string anyText)
        {
            string asciiDec = "";
            if ((anyText != ""))
            {
                byte[] arr = System.Text.Encoding.ASCII.GetBytes(anyText);

                for (int i = 0; i < arr.Length; i++)
                {
                    asciiDec = asciiDec + arr[i].ToString() + " ";
                }
            }
            return asciiDec;
        }

        /// <summary>
        /// Writes hex bytes without padding, so 0x0A is written "a", not "0a"; each byte is
        /// followed by a space.
        /// </summary>
        public string SimbToAsciiHex(string anyText)
        {
            string asciiHex = "";
            if ((anyText != ""))
            {
                byte[] arr = System.Text.Encoding.ASCII.GetBytes(anyText);

                for (int i = 0; i < arr.Length; i++)
                {
                    string temp = System.Convert.ToString(arr[i], 16);
                    asciiHex = asciiHex + temp + " ";
                }
            }
            return asciiHex;
        }

        private string hexXor(string hexNamb1, string hexNamb2)
        {
            return BinToHex(binXor(HexToBin(hexNamb1), HexToBin(hexNamb2)));
        }
        /// <summary>
        /// Не проверяет на валидность данные она должна быть проверена  заранее через ValidatorStringbBin.
        /// Так же нужно расширить число на количество, одной строки против второй, до одного это самое длинное число.
        /// </summary>
        /// <param name="binNamb1">На входе проеверенная строка содержащая нули или единицы(1/0)</param>
        /// <param name="binNamb2">На входе проеверенная строка содержащая нули или единицы(1/0)</param>
        /// <returns>На выходе строка долдна содержать длинаму равную втой, и еденичек больше нуля но не все. </returns>
        public string binXor(string binNamb1, string binNamb2)
        {
            string resultXor = "";
            int i;
            int lengthXor = 16;
            if (binNamb1.Length > lengthXor) lengthXor = binNamb1.Length;
            if (binNamb2.Length > lengthXor) lengthXor = binNamb2.Length;
            
            // Pads both inputs on the left to 16 bits, or to the length of the longer one, so the
            // digits line up by place value.
            if (binNamb1.Length < lengthXor | binNamb2.Length < lengthXor)
            {
                i = binNamb1.Length;
                while (i < lengthXor)
                {
                    binNamb1 = "0" + binNamb1;
                    i++;
                }

                i = binNamb2.Length;
                while (i < lengthXor)
                {
                    binNamb2 = "0" + binNamb2;
                    i++;
                }
            }

            // Compares character by character: "0"/"0" or "1"/"1" gives "0", anything else gives
            // "1". The result has that same length, 16 characters for short inputs.
            for (int k = 0; k < lengthXor; k++)
            {
                if (binNamb1.Substring(k, 1) == "0" & binNamb2.Substring(k, 1) == "0" | binNamb1.Substring(k, 1) == "1" & binNamb2.Substring(k, 1) == "1")
                {
                    resultXor += "0";
                }
                else
                {
                    resultXor += "1";
                }
            }
            return resultXor;
        }

        /// <summary>
        /// Удяляет незначащие нумерики.
        /// </summary>
        /// <param name="anyString">ХЕХ строка</param>
        /// <returns>ХЕХ строка не содержащая незначащих нумериков.</returns>
        public string DelNulFromString(string anyString)
        {
            int lengthStrHex = anyString.Length;
            // Strips leading '0' characters but always keeps at least one character, so "0000"
            // becomes "0". Empty input throws on Substring.
            for (int i = 0; i <= lengthStrHex; i++)
            {
                if (((anyString.Substring(0, 1)) == "0") & (anyString.Length > 1))
                {
                    anyString = anyString.Remove(0, 1);
                }
                else
                {
                    break;
                }
            }
            return anyString;
        }

        /// <summary>
        /// Return codes: 0 valid, 1 empty, 2 longer than 64, 3 a character other than 0 or 1.
        /// </summary>
        public byte ValidatorStringbBin(string stringBin)
        {
            if (stringBin.Length < 1)
            {
                return 1; //не валидная строка длина отсутствует 0.  (empty)
            }
            if (stringBin.Length > 64)
            {
                return 2; //не валидная строка переполнение.(overflow)
            }

            // A byte counter is enough because the length is already capped at 64 above.
            for (byte i = 0; i < stringBin.Length; i++)
            {
                if (!ValidatorSimbBin(System.Convert.ToChar(stringBin.Substring(i, 1))))
                {
                    return 3; //неизвестный символ
                }
            }
            return 0;//для валидации
        }

        private bool ValidatorSimbBin(char simbolBin)
        {
            switch (simbolBin)
            {
                case '0':
                    return true;
                case '1':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns the same codes as the binary validator, with the length capped at 16 digits.
        /// </summary>
        public byte ValidatorStringHex(string stringHex)
        {
            if (stringHex.Length < 1)
            {
                return 1;  //на входе строка без символов
            }
            if (stringHex.Length > 16)
            {
                return 2;  //на входе строка с перенасыщением
            }

            for (byte i = 0; i < stringHex.Length; i++)
            {
                if (!ValidatorSimbHex(System.Convert.ToChar(stringHex.Substring(i, 1))))
                   return 3; //неизвестный символ
            }
            return 0;//для валидации
        }

        public byte ValidatorBigStringHex(string stringHex)
        {
            if (stringHex.Length < 1)
            {
                return 1;  //на входе строка без символов
            }
            // A string length can never exceed int.MaxValue, so only codes 1 and 3 can occur here.
            if (stringHex.Length > int.MaxValue)
            {
                return 2;  //на входе строка с перенасыщением
            }

            for (int i = 0; i < stringHex.Length; i++)
            {
                if (!ValidatorSimbHex(System.Convert.ToChar(stringHex.Substring(i, 1))))
                    return 3; //неизвестный символ
            }
            return 0;//для валидации
        }

        /// <summary>
        /// Функция очистки от мураво, всех символов кроме: 0..1..2..3..4..5..6..7..8..9..A..B..C..D..E..F..a..b..c..d..e..f
        /// Пока удаляет.
        /// </summary>
        /// <param name="stringAny">Грязная касиков нетронутая рукой инженера.</param>
        /// <returns>Чистая Hex str</returns>
        public string ConvertGarbageToClearHex(string stringAny)
        {
            int tmpIndexGarbageNum = 0;

            // Берём символ, определяем что тот есть в наборе 
            // если нет, то удаляем из строки и – кол-ва символов в строке, 
            // тем самым ставим счетчику ступной 
            // на символ идущий после только что удаленного
            while (tmpIndexGarbageNum < stringAny.Length)
            {
                // After a removal, the index is stepped back so that the next loop increment lands
                // on the character that moved into the freed place. Example: "1-2" becomes "12".
                if (!ValidatorSimbHex(System.Convert.ToChar(stringAny.Substring(tmpIndexGarbageNum, 1))))
                {
                    stringAny = stringAny.Remove(tmpIndexGarbageNum, 1);
                    tmpIndexGarbageNum--;
                }
                tmpIndexGarbageNum++;
            }
            return stringAny;
        }

        private bool ValidatorSimbHex(char simbolHex)
        {
            switch (simbolHex)
            {
                case '0':
                    return true;
                case '1':
                    return true;
                case '2':
                    return true;
                case '3':
                    return true;
                case '4':
                    return true;
                case '5':
                    return true;
                case '6':
                    return true;
                case '7':
                    return true;
                case '8':
                    return true;
                case '9':
                    return true;
                case 'A':
                    return true;
                case 'B':
                    return true;
                case 'C':
                    return true;
                case 'D':
                    return true;
                case 'E':
                    return true;
                case 'F':
                    return true;
                case 'a':
                    return true;
                case 'b':
                    return true;
                case 'c':
                    return true;
                case 'd':
                    return true;
                case 'e':
                    return true;
                case 'f':
                    return true;
                default:
                    return false;
            }
        }

        public string UpperStringHex(string stringHex)
        {
            string strTemp = "";
            // перебираем входные данные, по каждому символу и конвертим.
            for (int i = 0; i < stringHex.Length; i++)
            {
                // UpperSimbHex returns '0' as a "no change" marker, so every character other than
                // a..f, including a real '0', is copied as it is.
                if (UpperSimbHex(System.Convert.ToChar(stringHex.Substring(i, 1))) != '0')
                {
                    strTemp += UpperSimbHex(System.Convert.ToChar(stringHex.Substring(i, 1)));
                }

                else
                {
                    strTemp += stringHex.Substring(i, 1);
                }
            }
            return strTemp;
        }

        public bool CompareTwhooHex(string stringHex1, string stringHex2)
        {
            // The comparison is case-insensitive only for a..f. Other characters must match
            // exactly, and leading zeros count.
            if (UpperStringHex(stringHex1) == UpperStringHex(stringHex2)) return true;
            else return false;
        }


        public byte ValidatorStringDec(string stringDec)
        {
            if (stringDec.Length < 1)
            {
                return 1; //не валидная строка длина отсутствует 0.  (empty)
            }
            if (stringDec.Length > 18)
            {
                return 2; //не валидная строка переполнение.(overflow)
            }

            for (byte i = 0; i < stringDec.Length; i++)
            {
                if (!ValidatorSimbDec(System.Convert.ToChar(stringDec.Substring(i, 1))))
                {
                    return 3; //неизвестный символ
                }
            }
            return 0;//для валидации
        }

        private bool ValidatorSimbDec(char simbolDec)
        {
            switch (simbolDec)
            {
                case '0':
                    return true;
                case '1':
                    return true;
                case '2':
                    return true;
                case '3':
                    return true;
                case '4':
                    return true;
                case '5':
                    return true;
                case '6':
                    return true;
                case '7':
                    return true;
                case '8':
                    return true;
                case '9':
                    return true;
                default:
                    return false;
            }
        }
        public bool NeedUpperStringHex(string stringHex)
        {
            // перебираем входные данные, по каждому символу и конвертим.
            for (int i = 0; i < stringHex.Length; i++)
            {
                // Returns true as soon as one lower-case hex letter is found.
                if (UpperSimbHex(System.Convert.ToChar(stringHex.Substring(i, 1))) != '0')
            return true;
            }
            return false;
        }

        public char UpperSimbHex(char simbolHex)
        {
            switch (simbolHex)
            {
                case 'a':
                    return 'A';
                case 'b':
                    return 'B';
                case 'c':
                    return 'C';
                case 'd':
                    return 'D';
                case 'e':
                    return 'E';
                case 'f':
                    return 'F';
                default:
                    // '0' here means "not a lower-case hex letter". It is not a converted value.
                    return '0';
            }
        }
    }
}
