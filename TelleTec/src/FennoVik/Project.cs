namespace FennoVik 
{


    /// <summary>специфические свойства отверстий
    /// NODPND - не зависит
    ///HOLE1-"коническое 1:15:42" - H1
    /// HOLE2-"цилиндрическое H2"
    /// SUREPR- овальное 1:7 
    /// TWOBOLE- двойное
    /// </summary>    
    public enum LOCALPROP
    {
        NODPNDHOLE = 0,
        HOLE11542 = 1,
        HOLE21904 = 2,
        SUREPRRNG = 3,
        TWOBOLE = 4
    };

    /// <summary>тип взаимодействия
    /// NOINTEG - БЕЗ взаимодействия 
    /// GNU3INTEG-3D NauGO
    /// </summary>
    public enum INTERCO_GNU
    {
        NOINTEGR = 0,
        GNU3INTEG = 1
    };


    /// <summary>типы условий ветвления
    /// IF - начало (текущий блок)  
    /// ELSE- иначе ветвь не реализована (условие равно 0)
    /// ENDIF-окончание ветвления
    /// </summary>    
    public enum TYPEBLK
    {
        IF = 0, 
        ELSE = 1,
        ENDIF = 2
    };

    /// <summary>типы основанные на принадлежности к оборудованию
    /// GENERAL общее ,для всех ,нет "Eq" в коде
    /// ECN это ECN ,есть Eq0
    /// GNU  это GNU ,есть  Eq1
    /// END  здесь код заканчивается
    /// NOEQNEED дн, дальше идет 2 компонента, для нужного если "_ecn" или "_gnu" в типе
    /// NOEQNEEDELS,ветвь иначе
    /// NOEQNEEDEND, конец ветви (после этого нет Eq0\Eq1)
    /// EQNEED  начало ветви - первый идет нужного типа, потом второй
    /// EQNEEDELS начало части иначе
    /// EQNEEDEND конец част иначе
    /// EQuseless начало потерянной ветви (это если две ветви есть, чтобы совместить их)
    ///EQuselessELS начало потерянной всегда иначе
    ///EQuselessEND конец потерянной ветви
    /// NOEQuseless начало потерянной ветви (это если две ветви есть, чтобы совместить их)
    ///NOEQuselessELS начало потерянной всегда иначе
    ///NOEQuselessEND конец потерянной ветви
    /// UNREALIF потерянная ветвление
    /// UNREALELS  потерянная  иначе 
    /// UNREALEND    потерянное  окончание ветвления
    /// </summary>    
    public enum TYPEDEVBASE
    {
        //тип условия
        //определяет работу по типу ветвления
        GENERAL = 0,//общее 
        ECN = 1,    //есн
        GNU = 2, //gnu
        END = 3,    //затычка по определению принадлежности.
        NOEQNEED = 4,   //ветвление (нач)
        NOEQNEEDELS = 5,    //ветвление иначе
        NOEQNEEDEND = 6,    //ветвление конец
        EQNEED = 7,     //ветвление с условием
        EQNEEDELS = 8,  //ветвление с условием иначе
        EQNEEDEND = 9,  //ветвление с условием конец
        EQuseless = 10,     //удаленное ветвление с условием (обрезанное) начало
        EQuselessELS = 11,  //обрезанное иначе
        EQuselessEND = 12,  //конец
        NOEQuseless =13,       //удаленное ветвление БЕЗ условия (обрезанное) начало
        NOEQuselessELS = 14,     //обрезанное иначе
        NOEQuselessEND = 15, //конец
        //разделение на ветви,основанные на equipment
        UNREALIF = 16,        //потерянное ветвление (если)
        UNREALELS = 17,       //потерянное иначе   
        UNREALEND=18          //потерянное конец ветвления
    }

    /// <summary>тип Modbus команды
    /// COILS-cтатус дискретного выхода
    /// Read Coil Status (FC=01) изм\зап.
    /// DISCRIN-Read Input Status (FC=02) чтение.
    /// INPREG-status регистра(в 4 байта)
    /// Read Holding Registers (FC=03) чтение.
    /// HOLDREG //Force Single Coil(FC=05) запись
    /// </summary>
    public enum TYPEMBCMD
    {
        COILS,  //cтатус дискретного выхода       Read Coil Status(FC=01)изм\зап.
        DISCRIN,    //Read Input Status(FC=02)чтение.
        INPREG, //status регистра(в 4 байта)      Read Holding Registers (FC=03)чтение.
        HOLDREG //Force Single Coil (FC=05) запись
    }
    
}
