using System;
using System.Collections.Generic;
using System.Text;

namespace FennoVik
{
    /// <summary>
    /// Stateless number-text helpers; every method works only on its arguments, so one instance can
    /// be shared.
    /// </summary>
    public class Math
    {
        /// <summary>
        /// Перевод числа из 16-й в десятичную СС 
        /// </summary>
        /// <param name="anyHexNumb">длина шестнадцатиричной строки должна быть меньше 16 символов</param>
        /// <returns>десятичное представление числа или "-1"</returns>

        public string HexToDec(string anyHexNumb)
        {
            // Fewer than 16 digits keeps the value below 2^60, so Convert.ToInt64 never yields a
            // negative number. A null argument passes the empty check and then throws at Length.
            if (anyHexNumb != ""&&anyHexNumb.Length<16)
            {
                return Convert.ToInt64(anyHexNumb, 16).ToString();
            }
            else 
            {
                // "-1" is a text sentinel for empty or too-long input; bad hex characters still
                // throw FormatException from Convert.
                return "-1";
            }
        }
        public long HexToDecUInt(string anyHexNumb)
        {
            if (anyHexNumb != "" && anyHexNumb.Length < 16)
            {
                // The value is never negative, e.g. "FFFFFFFF" gives 4294967295, so -1 is left to
                // mean empty or too-long input.
                return Convert.ToInt64(anyHexNumb, 16);
            }
            return -1;
        }
        /// <summary>
        /// перерасчет 16й в двоичную
        /// максимальное количество 64
        /// </summary>
        public string HexToBin(string hexNumb)
        {
            // The output carries no leading zeros, e.g. "0F" gives "1111". Callers that need a
            // fixed width must pad, as binXor does.
            return Convert.ToString(Convert.ToInt64(hexNumb, 16), 2);
        }

        /// <summary>
        /// перевод из двоичной в десятичную
        /// </summary>
        public decimal BinToDec(string anyBinNumb) 
        {
            // An empty string maps to 0 rather than throwing; other characters than 0 and 1 throw
            // FormatException.
            if (anyBinNumb != "")
            {
                return Convert.ToInt64(anyBinNumb, 2);
            }
            else 
            {
                return 0;
            }
        }
        /// <summary>
        /// перевод из двоичной в шестнадцатиричную
        /// </summary>
        public string BinToHex(string binNumb) 
        {
            // Parsed as Int32 and written in lowercase without padding, e.g. "00001010" gives "a".
            return Convert.ToString(Convert.ToInt32(binNumb, 2), 16);
        }

        public string DecToHex(decimal anyDecNumb)
        {
            // Convert.ToInt64 rounds a fractional decimal to the nearest even integer, e.g. 2.5
            // gives "2". Output is lowercase hex.
            return (Convert.ToString(Convert.ToInt64(anyDecNumb), 16));
        }
        public string DecToBin(decimal anyDecNumb)
        {
            return (Convert.ToString(Convert.ToInt64(anyDecNumb), 2));
        }

        /// <summary>
        /// перевод символов ASCII в  десятичную СС
        /// значения разедляются пробелом
        /// </summary>
        public string SimbToAsciiDec(string anyText)
        {
            string res = "";
            if (anyText != "")
            {
                // Characters outside ASCII become byte 63, so they show as 63 rather than their
                // own code. Example: "AB" gives "65 66 " with a trailing space.
                byte[] AsciiDecValue = System.Text.Encoding.ASCII.GetBytes(anyText);
                int i = 0;
                while (i < AsciiDecValue.Length)
                {
                    res += AsciiDecValue[i].ToString() + " ";
                    i++;
                }
            }
            return res;
        }

        /// <summary>
        /// Перевод СИМВОЛОВ ASCII в 16 СС 
        /// Итоговая строка разделяетя пробелами
        /// </summary>
        public string SimbToAsciiHex(string anyText)
        {
            string res = "";
            if (anyText != "")
            {
                byte[] AsciiDecValue = System.Text.Encoding.ASCII.GetBytes(anyText);
                int i = 0;
                while (i < AsciiDecValue.Length)
                {
                    // Bytes below 16 get one digit only, e.g. a line feed gives "a ". "AB" gives
                    // "41 42 ".
                    res += DecToHex(AsciiDecValue[i]) + " ";
                    i++;
                }
            }
            return res;
        }

        /// <summary>
        /// производитьсчпищивание двух шестнадцатиричных чисел
        /// </summary>
        private string hexXor(string hexNamb1, string hexNamb2) 
        {
            // Both values go through binXor, which pads them to at least 16 bits.
            return BinToHex(binXor(HexToBin(hexNamb1), HexToBin(hexNamb2)));
        }

        /// <summary>
        /// произвести исключающее или для двух двоичнм чисел
        /// возвращяет строку длиной 16 символов или длиной большего числа
        /// </summary>
        public string binXor(string binNamb1, string binNamb2) 
        {
            string res = "";
            int n;
            int lengthXor = 16;
            if (binNamb1.Length > lengthXor) lengthXor = binNamb1.Length;
            if (binNamb2.Length > lengthXor) lengthXor = binNamb2.Length;

            // Each operand is left-padded to 16 characters, or to the length of the longer one,
            // so the digits line up by place value.
            if (binNamb1.Length < lengthXor || binNamb2.Length < lengthXor)
            {//если длина одного меньше lengthXor
                int m = binNamb1.Length;//до если нужно наращиваем
                while (m < lengthXor)
                {
                    binNamb1 = "0" + binNamb1;
                    m++;
                }
                m = binNamb2.Length;
                while (m < lengthXor)
                {
                    binNamb2 = "0" + binNamb2;//до если нужно наращиваем
                    m++;
                }
            }

            n = 0;
            // lengthXor positions are read, so the result is 16 characters for short operands.
            // Example: "101" and "11" give "0000000000000110".
            while (n < lengthXor)
            {//если попались одинаковые цифры то пишем 0 в противном случае пишем 1
                // A pair counts as equal only when both are "0" or both are "1"; any other
                // character in a pair writes 1.
                if (binNamb1.Substring(n, 1) == "0" && binNamb2.Substring(n, 1) == "0" || binNamb1.Substring(n, 1) == "1" && binNamb2.Substring(n, 1) == "1")
                {
                    res += "0";
                }
                else 
                {
                    res += "1";
                }
                n++;
            }
            return res;        
        }
        /// <summary>
        /// выдераем из строки нули
        /// </summary>
        public string DelNulFromString(string anyString)
        {
            // At most Length+1 passes are needed, since each pass removes one character or leaves
            // the loop.
            int lengthAnyStr = anyString.Length;
            int j = 0;
            while (!(j > lengthAnyStr))
            {//как только повстречались нули - удаляем, как только дошли до цифры - вываливаемся из цикла
                // The Length > 1 test keeps the last character, so "000" becomes "0" and not an
                // empty string. An empty input throws at Substring.
                if (anyString.Substring(0, 1) == "0" && anyString.Length > 1)
                {
                    anyString = anyString.Remove(0, 1);
                }
                else 
                {
                    break;
                }
                j++;
            }

            return anyString;
        }
        /// <summary>
        /// проверяет двоичную строку на соотвестивие критериям
        /// </summary>
        /// <param name="stringBin">не более 64 знаков </param>
        public byte ValidatorStringbBin(string stringBin)
        {
            // Result codes: 0 valid, 1 empty, 2 longer than 64 characters, 3 a character other
            // than 0 or 1.
            if (stringBin.Length < 1) return 1;
            else if (stringBin.Length > 64) return 2;
            else
            {
                // A byte index is enough because length is already capped at 64.
                byte i = 0;
                while (i < stringBin.Length)
                {
                    if (ValidatorSimbBin(Convert.ToChar(stringBin.Substring(i,1))) == false) return 3;
                    i++;
                }
               return 0; // норм - вернуть 0 в противном случае ошибку
            }
        }

        private bool ValidatorSimbBin(char simbolBin) 
        {
            switch (simbolBin) 
            { 
                case '1':
                    return true;

                case '0':                
                    return true;
            }
            return false;
        }

        /// <summary>
        /// проверяет строку с шестнадцатиричными символами по ASCII-кодам
        /// </summary>
        /// <param name="stringHex">не более 16 знаков / максимальный размер типа long</param>
        public byte ValidatorStringHex(string stringHex) //проверяет строку с шестнадцатиричными символами
        {
            // Same codes as the binary check: 0 valid, 1 empty, 2 longer than 16 characters, 3
            // non-hex character. Both letter cases are accepted.
            if (stringHex.Length < 1) return 1;
            else if (stringHex.Length > 16) return 2;
            else //если длина строки норм - проверяем валидность символов
            {
                byte i = 0;
                while (i < stringHex.Length)
                {
                    if (ValidatorSimbHex(Convert.ToChar(stringHex.Substring(i, 1))) == false) return 3;
                    i++;
                }
                return 0;
            }
        }
        /// <summary>
        /// проверяет строку с шестнадцатиричными символами по ASCII-кодам
        /// </summary>
        public byte ValidatorBigStringHex(string stringHex) 
        {
            // No practical length cap here, so the index is an int instead of a byte.
            if (stringHex.Length < 1) return 1;
            else if (stringHex.Length > int.MaxValue) return 2;
            else //если длина строки норм - проверяем валидность символов
            {
                int i = 0;
                while (i < stringHex.Length)
                {
                    if (ValidatorSimbHex(Convert.ToChar(stringHex.Substring(i, 1))) == false) return 3;
                    i++;
                }
                return 0;
            }
        }
        /// <summary>
        /// сконвертировать строку с шестнадцатиричными символами
        /// </summary>
        public string ConvertGarbageToClearHex(string stringAny)
        {
            // Removes every character that is not 0-9, A-F or a-f, e.g. "0x1G" becomes "01".
            int m = 0;
            while (m < stringAny.Length)
            {
                if (ValidatorSimbHex(Convert.ToChar(stringAny.Substring(m, 1))) == false)
                {
                    stringAny = stringAny.Remove(m, 1);
                    // Stepping back after Remove makes the character that moved into position m
                    // get checked too. Without it, neighbouring invalid characters would survive.
                    m--;
                }
                m++;
            }
            return stringAny;
        }

        /// <summary>
        /// проверяет информационный символ по ASCII-кодам
        /// </summary>
        private bool ValidatorSimbHex(char simbolHex) 
        {
            switch (simbolHex) 
            {
                case '0':
                    {
                        return true;
                    }
                case '1':
                    {
                        return true;
                    }
                case '2':
                    {
                        return true;
                    }
                case '3':
                    {
                        return true;
                    }
                case '4':
                    {
                        return true;
                    }
                case '5':
                    {
                        return true;
                    }
                case '6':
                    {
                        return true;
                    }
                case '7':
                    {
                        return true;
                    }
                case '8':
                    {
                        return true;
                    }
                case '9':
                    {
                        return true;
                    }
                case 'A':
                    {
                        return true;
                    }
                case 'B':
                    {
                        return true;
                    }
                case 'C':
                    {
                        return true;
                    }
                case 'D':
                    {
                        return true;
                    }
                case 'E':
                    {
                        return true;
                    }
                case 'F':
                    {
                        return true;
                    }
                case 'a':
                    {
                        return true;
                    }
                case 'b':
                    {
                        return true;
                    }
                case 'c':
                    {
                        return true;
                    }
                case 'd':
                    {
                        return true;
                    }
                case 'e':
                    {
                        return true;
                    }
                case 'f':
                    {
                        return true;
                    }
            }
            return false;
        
        }
        public string UpperStringHex(string stringHex) 
        {
            // Digits and other characters are copied as they are; only a-f are replaced by their
            // capitals.
            string res = "";
            int i = 0;
            while (i < stringHex.Length) 
            {
                // UpperSimbHex returns '0' for anything that is not a-f. A real '0' also takes
                // this branch and is copied unchanged, so the result is the same.
                if (UpperSimbHex(Convert.ToChar(stringHex.Substring(i,1))) != '0') 
                {
                    res += UpperSimbHex(Convert.ToChar(stringHex.Substring(i, 1))).ToString();
                }
                else
                {
                    res+=stringHex.Substring(i,1);
                }
                
                i++;
            }
            return res;
        }
        /// <summary>
        /// сравнивает строки после предварительного приведения к верхнему регистру
        /// </summary>
        public bool CompareTwhooHex(string stringHex1, string stringHex2) 
        {
            // Only letter case is ignored. Leading zeros and other characters still count, so "0a"
            // and "A" differ.
            if (UpperStringHex(stringHex1) == UpperStringHex(stringHex2))
                return true;
            return false;
        }

        /// <summary>
        /// валидатор для десятичной строки
        /// </summary>
        public byte ValidatorStringDec(string stringDec) //проверяет строку с десятичными символами на соответсвие вбору, если вернули 1 - неверный выбор
        {
            // At most 18 digits pass, which always fits a long, since any 18-digit number is below
            // 10^18. Codes: 0 valid, 1 empty, 2 too long, 3 non-digit.
            if (stringDec.Length < 1) return 1;
            else if (stringDec.Length >= 19) return 2;
            else //если длина строки норм - проверяем валидность символов
            {
                // A byte index is enough because length is capped at 18.
                byte i = 0;
                while (i < stringDec.Length)
                {
                    if (ValidatorSimbDec(Convert.ToChar(stringDec.Substring(i, 1))) == false) return 3;
                    i++;
                }
                return 0;
            }
        }

        /// <summary>
        /// валидатор для десятичной символа
        /// </summary>
        private bool ValidatorSimbDec(char simbolDec) 
        {
            switch (simbolDec)
            {
                case '0':
                    {
                        return true;
                    }
                case '1':
                    {
                        return true;
                    }
                case '2':
                    {
                        return true;
                    }
                case '3':
                    {
                        return true;
                    }
                case '4':
                    {
                        return true;
                    }
                case '5':
                    {
                        return true;
                    }
                case '6':
                    {
                        return true;
                    }
                case '7':
                    {
                        return true;
                    }
                case '8':
                    {
                        return true;
                    }
                case '9':
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// проверяет, есть ли в строке строчные шестнадцатиричные символы
        /// </summary>
        public bool NeedUpperStringHex(string stringHex)
        {
            int i = 0;
            while (i < stringHex.Length)
            {
                // Any a-f makes this true; uppercase letters and digits return false.
                if (UpperSimbHex(Convert.ToChar(stringHex.Substring(i, 1))) != '0') return true;
                i++;
            }
            return false;
        }

        /// <summary>
        /// приводит шестнадцатиричный символво к верхнему превращая
        /// </summary>
        public char UpperSimbHex(char simbolHex)
        {
            // Returns '0' for anything that is not a-f. Callers treat '0' as "no change" and keep
            // the original character.
            switch (simbolHex)
            {
                case 'a':
                    {
                        return 'A';
                    }
                case 'b':
                    {
                        return 'B';
                    }
                case 'c':
                    {
                        return 'C';
                    }
                case 'd':
                    {
                        return 'D';
                    }
                case 'e':
                    {
                        return 'E';
                    }
                case 'f':
                    {
                        return 'F';
                    }
                default:
                    {
                        return '0';
                    }
            }
        }

    }
}
