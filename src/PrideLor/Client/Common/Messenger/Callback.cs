using System;

namespace PrideLor.Client.Common.Messenger
{
    // No parameters
    public delegate void Callback();

    // Single parameter
    public delegate void Callback<T>(T arg1);

    // Two parameters
    public delegate void Callback<T, U>(T arg1, U arg2);

    // Three parameters
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
}
