/*
 * Records, for the life of the process, which named optional dependencies failed to load, so later
 * calls to them skip straight to a fallback. Invoke returns the caller's fallback when the
 * dependency is already marked, or when the delegate throws an exception that IsLoadFailure
 * classes as a load failure; any other exception goes on to the caller. Disable and Skip both mark
 * a dependency, and through TryAdd only the first marking writes a log line.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DCv2
{
    // ARM64 optional-vendor guard. Cached only for the current process; do not persist state.
    internal sealed class C_OptionalDependency
    {
        private readonly Action<string> log;
        /// <summary>
        /// Used as a concurrent set, with the byte values ignored; case-insensitive keys make
        /// "X.dll" and "x.dll" one entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> unavailable =
            new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);

        internal C_OptionalDependency(Action<string> log) { this.log = log; }

        internal bool IsUnavailable(string dependency) { return unavailable.ContainsKey(dependency); }

        internal void Disable(string dependency, string operation, string reason)
        {
            // TryAdd fails when the dependency is already marked, so each dependency is logged at
            // most once across Disable and Skip together.
            if (!unavailable.TryAdd(dependency, 0)) return;
            string message = string.Format(
                "[ARM64][DependencySkip] time={0:o} correlation={1} dependency={2} operation={3} action=disabled-for-arm64 reason={4} loadAttempted=false",
                DateTime.UtcNow, Guid.NewGuid(), dependency, operation, reason);
            // Exceptions from the log delegate are swallowed, so marking a dependency never fails
            // because of logging.
            try { if (log != null) log(message); } catch (Exception) { }
        }

        internal T Invoke<T>(string dependency, string operation, Func<T> invoke, T fallback)
        {
            if (IsUnavailable(dependency)) return fallback;
            // The filter runs before the stack unwinds, so exceptions that are not load failures
            // pass through unchanged and leave the dependency enabled.
            try { return invoke(); }
            catch (Exception ex) when (IsLoadFailure(ex)) { Skip(dependency, operation, ex); return fallback; }
        }

        internal void Skip(string dependency, string operation, Exception exception)
        {
            if (!unavailable.TryAdd(dependency, 0)) return;
            // The message records the exception type, its HResult as eight hex digits and the full
            // exception text.
            string message = string.Format(
                "[ARM64][DependencySkip] time={0:o} correlation={1} dependency={2} operation={3} action=skip-until-process-restart exception={4} hresult=0x{5:X8} detail={6}",
                DateTime.UtcNow, Guid.NewGuid(), dependency, operation, exception.GetType().FullName, exception.HResult, exception);
            try { if (log != null) log(message); } catch (Exception) { }
        }

        internal static bool IsLoadFailure(Exception exception)
        {
            if (exception is BadImageFormatException || exception is DllNotFoundException ||
                exception is EntryPointNotFoundException || exception is TypeLoadException) return true;
            FileNotFoundException missing = exception as FileNotFoundException;
            if (missing != null) return IsAssemblyFile(missing.FileName);
            FileLoadException fileLoad = exception as FileLoadException;
            if (fileLoad != null) return IsAssemblyFile(fileLoad.FileName);
            // Wrapper exceptions are unwrapped recursively; a wrapper with no inner exception does
            // not count.
            if (exception is TypeInitializationException || exception is TargetInvocationException)
                return exception.InnerException != null && IsLoadFailure(exception.InnerException);
            ReflectionTypeLoadException typeLoad = exception as ReflectionTypeLoadException;
            // Counts only if every non-null loader exception is a load failure and there is at
            // least one; a mix, or an array of only nulls, returns false.
            if (typeLoad != null && typeLoad.LoaderExceptions != null)
            {
                bool any = false;
                foreach (Exception nested in typeLoad.LoaderExceptions)
                { if (nested == null) continue; if (!IsLoadFailure(nested)) return false; any = true; }
                return any;
            }
            // A COM error counts only for these four HRESULTs; any other COM error goes on to the
            // caller.
            COMException com = exception as COMException;
            return com != null && (com.HResult == unchecked((int)0x8007000B) || com.HResult == unchecked((int)0x8007007E) ||
                com.HResult == unchecked((int)0x8007007F) || com.HResult == unchecked((int)0x800700C1));
        }

        private static bool IsAssemblyFile(string name)
        {
            // A null or empty file name cannot be matched, so it is not treated as an assembly.
            if (string.IsNullOrEmpty(name)) return false;
            return name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ||
                name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ||
                name.IndexOf(", Version=", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
