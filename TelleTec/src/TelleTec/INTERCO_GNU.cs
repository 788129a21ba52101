#region Using directives

using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.bridge;
using unoidl.com.sun.star.uno;
using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.awt;
using unoidl.com.sun.star.container;
using unoidl.com.sun.star.util;
using unoidl.com.sun.star.presentation;

#endregion

namespace TelleTec
{
    /// <summary>
    /// Тип взаимодействия устройства (INTERCO_GNU в скрипте): NOINTEGR - без взаимодействия, или GNU3INTEG
    /// </summary>
    public enum INTERCO_GNU { NOINTEGR, GNU3INTEG }
}
