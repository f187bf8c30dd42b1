/*
 * Gives the nickname of the current operating user to code that handles banning.
 */
using System;

namespace Tutor.Student.MVVM.Interface
{
    public interface IBanningAware
    {
        String CurrentOperatingUserNickname
        {
            get;
        }
    }
}
