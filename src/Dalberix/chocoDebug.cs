/*
 * Static logging entry points for in-app, editor, plain, error, exception and warning messages.
 * Every body is empty, so each call returns without doing anything.
 */
using UnityEngine;
using chocotv;

namespace Dalberix
{
    public class chocoDebug
    {

        public static void LogInapp(object text)
        {


        }

        public static void LogEditor(object text)
        {

        }

        public static void Log(object text)
        {

        }

        public static void LogError(object text)
        {

        }

        public static void LogException(System.SystemException text)
        {
        }

        public static void LogWarning(object text, Object obj = null)
        {
        }
    }
}
