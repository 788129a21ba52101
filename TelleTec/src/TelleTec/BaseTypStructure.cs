namespace TelleTec
{
    #region Перечисления

    /// <summary>
    /// Перечисление всех типов команд
    /// </summary>
    public enum TYPEDEVBASE
    {
        GENERAL,    // Обычный тип
        ECN,        // Щит завода-изготовителя (не принимается во внимание)
        GNU,        // Щит изготовителя (то есть обычный)
        END,        // Обычный
        //---------------------------Обычное нужно
        NOEQNEED,   // Нужно, но не равно (if)
        NOEQNEEDELS,// Нужно, но не равно (else)
        NOEQNEEDEND,// Нужно, но не равно (endif)
        //---------------------------Чётко нужно
        EQNEED,     // Равно и нужно (if)
        EQNEEDELS,  // Равно и нужно (else)
        EQNEEDEND,  // Равно и нужно (endif)
        //---------------------------Бесполезно но равно
        EQuseless,     // Равно и бесполезно (if)
        EQuselessELS,  // Равно и бесполезно (else)
        EQuselessEND,  // Равно и бесполезно (endif)
        //---------------------------Бесполезно и не равно
        NOEQuseless,     // Не равно и бесполезно (if)
        NOEQuselessELS,  // Не равно и бесполезно (else)
        NOEQuselessEND,   // Не равно и бесполезно (endif)
        //---------------------------Недостижимо
        UNREALIF,    // Недостижимо (if)
        UNREALELS,   // Недостижимо (else)
        UNREALEND    // Недостижимо (endif)
    }

    /// <summary>
    /// Перечисление всех типов блоков
    /// </summary>
    public enum TYPEBLK
    {
        /// <summary>
        /// Marks which part of a conditional block a line belongs to.
        /// </summary>
        IF,     //if
        ELSE,   //else
        ENDIF   //endif
    }

    /// <summary>
    /// Work, NextStrNoWrite, WriteAndNextStr and StopWork are the states named here; their order
    /// fixes their numbers.
    /// </summary>
    public enum CmdWork
    {
        Work,
        NextStrNoWrite,
        WriteAndNextStr,
        StopWork
    }

    /// <summary>
    /// Перечисление всех локальных свойств команд
    /// </summary>
    public enum LOCALPROP
    {
        NODPNDHOLE,  //Без дополнительных отверстий
        HOLE11542,   //Два дополнительных отверстия а не одно. 1+1542
        HOLE21904,   //Два дополнительных отверстия а не 4 одинарника
        SUREPRRNG,   //Уверенное предусмотрение рэнжей
        TWOBOLE      //Два отверстия
    }

    /// <summary>
    /// The four Modbus data tables: coils, discrete inputs, input registers and holding registers,
    /// in that order.
    /// </summary>
    public enum TYPEMBCMD
    {
        COILS,
        DISCRIN,
        INPREG,
        HOLDREG
    }

    #endregion Перечисления

    /// <summary>
    /// Состояние текущей строки скрипта, которое возвращает GrPU2IfBlockIdent.IfDetectCurr
    /// </summary>
    public class StatusNeedCurStr
    {
        public TYPEDEVBASE[] arrRngAndNameIfBlc;    // тип блока на каждой глубине if
        public CmdWork stopPars;
        public TYPEDEVBASE devType;                 // тип текущей строки
        public bool notIfFl;                        // строка не if/else/endif и лежит в нужной ветви
        public int depthNeedTypIfBlock;             // глубина последнего блока ECN/GNU
    }

    /// <summary>
    /// Положение строки в блоке if-else-endif
    /// </summary>
    public class PosInIfBlok
    {
        public int cntCurIfConstr;                  // +1 if, 0 else, -1 endif
        public TYPEBLK curIfType;
    }

    /// <summary>
    /// Интерфейс вручения сохранения и загрузки (если надо)
    /// </summary>
    public interface ISavable
    {
        #region Методы интерфейса

        /// <summary>
        /// Метод сохранения настроек
        /// </summary>
        void SaveSettings();

        /// <summary>
        /// Метод загрузки настроек
        /// </summary>
        void LoadSettings();

        #endregion Методы интерфейса
    }
}
