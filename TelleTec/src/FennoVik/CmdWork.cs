using System.IO.Ports;

namespace FennoVik
{   
    // Состояние выполнения последовательности действий (для текущего шага последовательности)
    public enum CmdWork
    {
        Work = 0,
        NextStrNoWrite = 1,
        WriteAndNextStr = 2,
        /// <summary>
        /// Ends the sequence.
        /// </summary>
        StopWork = 3//выполнены все действия (а можно и остановить, если нет)
    }
}
