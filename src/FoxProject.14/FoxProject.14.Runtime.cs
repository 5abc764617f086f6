/*
 * Starts the mixed module and keeps its native strings, vectors and string buffers in shape. The
 * static constructor builds a language-support object, initializes it and destroys it even on
 * failure. initializeModule, given that object, runs the per-process stage once in the default
 * domain (exit list, assembly resolver, exit handler), then the per-domain stage and an unload
 * handler. It stores a failure text and a progress mark before each stage. At shutdown
 * callExitList runs a list's functions newest first, frees the list and uninitializes the lock,
 * whose object lives behind a GCHandle in lockHandle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

// The module's start and stop (C++/CLI language support, exit lists, the lock) and its native strings.
internal unsafe partial class Module1
{
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int domainCount;

    /// <summary>
    /// Set by initializeModule only after the per-process stage completes, so later domains skip
    /// that stage.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool perProcessInitialized;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool nativeInitialized;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool nativeInitializedByConstructor;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool defaultDomainEntered;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __scrt_native_dllmain_reason = uint.MaxValue;

    /// <summary>
    /// Begin and end of the process exit list, stored encoded; callExitList decodes them before
    /// walking and nulls them when done, and __exit_list_size at 0 means there is nothing to walk.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static void** __onexitbegin_m;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static void** __onexitend_m;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size;

    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool assemblyResolverRegistered;

    static Module1()
    {
        CrtImplementationDetails.LanguageSupport languageSupport;
        constructLanguageSupport(&languageSupport);
        try
        {
            initializeLanguageSupport(&languageSupport);
        }
        finally
        {
            // destroyLanguageSupport runs even when initialization throws, so the support object
            // never outlives the constructor.
            destroyLanguageSupport(&languageSupport);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hasPerProcess()
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hasNative()
    {
        return false;
    }

    [System.Security.SecurityCritical]
    internal static void initializeModule(CrtImplementationDetails.LanguageSupport* support)
    {
        defaultDomainFlag = AppDomain.CurrentDomain.IsDefaultAppDomain();
        // Default-domain start-up runs only when isInitializationRequired says so, and before any
        // per-process or per-domain work.
        if (isInitializationRequired())
        {
            initializeDefaultDomain(support);
        }
        // Runs in the default domain only, and once: a throw inside leaves perProcessInitialized
        // false and processProgress at Started.
        if (defaultDomainFlag && !perProcessInitialized)
        {
            // The text stored in support before each stage is the failure text of that stage;
            // progress goes from Started to Finished around it.
            setHandleString((StringRoot*)support, "The C++ module failed to load during process initialization.\n");
            processProgress = CrtImplementationDetails.Progress.Started;
            _initatexit_m();
            registerAssemblyResolver();
            registerExitHandler();
            processProgress = CrtImplementationDetails.Progress.Finished;
            perProcessInitialized = true;
        }
        setHandleString((StringRoot*)support, "The C++ module failed to load during appdomain initialization.\n");
        // The per-domain stage runs for every domain that reaches this point, after the
        // per-process one.
        appDomainProgress = CrtImplementationDetails.Progress.Started;
        _initatexit_app_domain();
        appDomainProgress = CrtImplementationDetails.Progress.Finished;
        initializedFlag = 1;
        // The unload handler is registered last, after initializedFlag is set to 1.
        registerUnloadHandler(support);
    }

    [System.Security.SecurityCritical]
    internal static void enterDefaultDomain()
    {
        keepAliveCallback(null);
        // The flag is set only after keepAliveCallback returns, so uninitializeDefaultDomain calls
        // exitCallback only for a domain that got this far.
        defaultDomainEntered = true;
    }

    [System.Security.SecurityCritical]
    internal static void uninitializeDefaultDomain()
    {
        if (defaultDomainEntered)
        {
            exitCallback(null);
        }
    }

    [System.Security.SecurityCritical]
    internal static int _atexit_m(delegate*<void> func)
    {
        // C# needs fixed to take the static fields' addresses; _atexit_helper gets all three so it
        // can grow the list and update size, end and begin in place.
        fixed (uint* size = &__exit_list_size)
        fixed (void*** end = &__onexitend_m)
        fixed (void*** begin = &__onexitbegin_m)
        {
            return _atexit_helper(func, size, end, begin);
        }
    }

    [System.Security.SecurityCritical]
    internal static void _exit_callback()
    {
        // Walks the process-wide list; _app_exit_callback walks the per-domain list with the same
        // code.
        callExitList(ref __exit_list_size, ref __onexitend_m, ref __onexitbegin_m);
    }

    [System.Security.SecurityCritical]
    internal static void _app_exit_callback()
    {
        callExitList(ref __exit_list_size_app_domain, ref __onexitend_app_domain, ref __onexitbegin_app_domain);
    }

    // Calls the list's functions, last registered first, then frees the list and clears it.
    [System.Security.SecurityCritical]
    internal static void callExitList(ref uint exitListSize, ref void** onExitEnd, ref void** onExitBegin)
    {
        // An empty list returns at once: nothing is freed and the lock stays initialized.
        if (exitListSize == 0)
        {
            return;
        }
        void** begin = (void**)DecodePointer(onExitBegin);
        void** end = (void**)DecodePointer(onExitEnd);
        try
        {
            // Pre-decrementing end walks from the last entry down to begin, so with A, B and C
            // registered, C runs first and A last.
            while (--end >= begin)
            {
                // Each entry is read and cleared before its call, and a null entry is skipped.
                delegate*<void> func = (delegate*<void>)*end;
                *end = null;
                if (func != null)
                {
                    func();
                }
            }
        }
        finally
        {
            // Runs even when a function throws: the list memory is released, all three fields are
            // reset so a later walk sees an empty list, and the lock is uninitialized.
            Marshal.FreeHGlobal(new IntPtr(begin));
            onExitBegin = null;
            onExitEnd = null;
            exitListSize = 0;
            uninitializeLock();
        }
    }

    internal static void removeInstancesAtExit()
    {
        managedRemoveInstances();
    }

    [System.Security.SecurityCritical]
    internal static void storeLockObject(object value)
    {
        // getLockHandle gives null while no handle exists; lockHandle keeps the GCHandle as a raw
        // pointer.
        ValueType handle = getLockHandle();
        if (handle == null)
        {
            // The first store allocates the handle; later stores retarget it, so one handle serves
            // every lock object.
            lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
        }
        else
        {
            GCHandle lockObjectHandle = (GCHandle)handle;
            lockObjectHandle.Target = value;
        }
    }

    [System.Security.SecurityCritical]
    internal static object getLockObject()
    {
        ValueType handle = getLockHandle();
        // Null before any store and after freeLockHandle.
        return (handle == null) ? null : ((GCHandle)handle).Target;
    }

    [System.Security.SecurityCritical]
    internal static void freeLockHandle()
    {
        ValueType handle = getLockHandle();
        if (handle != null)
        {
            ((GCHandle)handle).Free();
            // Clearing the pointer makes the next storeLockObject allocate a fresh handle.
            lockHandle = null;
        }
    }

    internal static std.wstring* assignChars(std.wstring* target, char* data, uint count)
    {
        // Capacity is the uint at +20 (slot 5); up to 7 the chars sit inline.
        uint capacity = *((uint*)target + 5);
        if (count > capacity)
        {
            // The new capacity is the larger of count with its low three bits set and 1.5 times
            // the old one; capacity 7 and count 10 give max(15, 10) = 15, and 16 chars are
            // allocated.
            uint newCapacity = Math.Max(count | 7u, capacity + (capacity >> 1));
            char* buffer = allocateChars((std.wchar_allocator*)target, newCapacity + 1);
            Buffer.MemoryCopy(data, buffer, (long)count * 2, (long)count * 2);
            // The old buffer is freed only after the chars are copied into the new one, and only
            // if it was on the heap.
            destroyString(target);
            *(char**)target = buffer;
            *((uint*)target + 5) = newCapacity;
        }
        else
        {
            // When the text fits, the chars overwrite the current storage, inline or heap, in
            // place.
            Buffer.MemoryCopy(data, stringData(target), (long)count * 2, (long)count * 2);
        }
        setStringSize(target, count);
        return target;
    }

    // Frees a wstring's buffer when it is not inline.
    internal static void destroyString(std.wstring* text)
    {
        // Capacity 8 or more means a heap buffer of capacity + 1 chars, so capacity 15 frees 32
        // bytes; size and capacity are left as they were.
        uint capacity = *((uint*)text + 5);
        if (8 <= capacity)
        {
            deallocate(*(void**)text, (capacity + 1) * 2);
        }
    }

    internal static void toNativeString(string value, std.wstring* target)
    {
        fixed (char* data = value)
        {
            assignChars(target, data, (uint)value.Length);
        }
    }

    internal static void constructStringCopy(uint slot, std.wstring* value)
    {
        // slot is a 32-bit address; the target is made empty first so copyStringFrom writes into a
        // valid string.
        initializeEmptyString((std.wstring*)slot);
        copyStringFrom((std.wstring*)slot, value);
    }

    internal static void constructStringMove(uint slot, std.wstring* value)
    {
        // All 24 bytes move as they are, inline chars or heap pointer, and the source is reset to
        // empty so only the slot owns any buffer.
        Buffer.MemoryCopy(value, (void*)slot, 24, 24);
        initializeEmptyString(value);
    }

    internal static void reallocateInsertCopy(std.wstring_vector* vector, uint where, std.wstring* value)
    {
        std.wstring copy;
        // The copy is taken before any element moves, so value stays readable even when it lies in
        // the vector's own storage.
        initializeEmptyString(&copy);
        copyStringFrom(&copy, value);
        reallocateInsertMove(vector, where, &copy);
    }

    internal static void reallocateInsertMove(std.wstring_vector* vector, uint where, std.wstring* value)
    {
        // first, last and end are uint addresses at +0, +4 and +8; size counts 24-byte strings.
        uint first = *(uint*)vector;
        uint last = *((uint*)vector + 1);
        uint size = (last - first) / 24;
        // At this count the vector refuses to grow, and throwVectorTooLong raises "vector too
        // long".
        if (size == 178956970)
        {
            throwVectorTooLong();
        }
        uint newCapacity = calculateVectorGrowth(vector, size + 1);
        uint newFirst = (uint)allocateStringArray((std.wstring_allocator*)vector, newCapacity);
        uint slot = newFirst;
        // Strings before where move first, then value, then the rest one slot further on. Two
        // strings with where at the second give old0, value, old1 and last = newFirst + 72; where
        // equal to last appends.
        for (uint item = first; item != where; item += 24, slot += 24)
        {
            constructStringMove(slot, (std.wstring*)item);
        }
        constructStringMove(slot, value);
        for (uint item = where; item != last; item += 24)
        {
            slot += 24;
            constructStringMove(slot, (std.wstring*)item);
        }
        // The moved-from strings are already empty, so the old block is freed without destroying
        // them; an empty vector (first 0) has no block.
        if (first != 0)
        {
            deallocate((void*)first, *((uint*)vector + 2) - first);
        }
        *(uint*)vector = newFirst;
        *((uint*)vector + 1) = slot + 24;
        *((uint*)vector + 2) = newFirst + newCapacity * 24;
    }

    internal static void freeStringVector(std.wstring_vector* vector)
    {
        // Each string frees its own buffer before the vector's block is released.
        for (uint item = *(uint*)vector; item != *((uint*)vector + 1); item += 24)
        {
            destroyString((std.wstring*)item);
        }
        freeVectorStorage((std.column_vector*)vector);
    }

    internal static void freeVectorStorage(std.column_vector* vector)
    {
        uint first = *(uint*)vector;
        // The three fields are cleared only when a block existed, which leaves an empty vector
        // ready for reuse.
        if (first != 0)
        {
            deallocate((void*)first, *((uint*)vector + 2) - first);
            *(uint*)vector = 0u;
            *((uint*)vector + 1) = 0u;
            *((uint*)vector + 2) = 0u;
        }
    }

    internal static void throwVectorTooLong()
    {
        // The bytes are pinned with their own terminator, so raiseError gets a C string.
        fixed (byte* message = Encoding.ASCII.GetBytes("vector too long\0"))
        {
            raiseError((sbyte*)message);
        }
    }

    // The string buffer's allocated storage (state +60: bit 1 allocated, as convertOpenMode's bits) is freed
    // and its get and put areas cleared; the end of the stored text is kept at +56.
    internal static void tidyStringBuffer(std.stringbuf* buffer)
    {
        // Bit value 1 in the state at +60 marks a buffer this code allocated; its size runs from
        // the base to the end pointer at +56.
        if ((*((int*)buffer + 15) & 1) != 0)
        {
            sbyte* first = getBufferBase((std.streambuf*)buffer);
            deallocate(first, (uint)(*((uint*)buffer + 14) - (uint)first));
        }
        // Both areas are emptied, then +56 is zeroed and bit value 1 cleared, so a second call
        // frees nothing.
        setGetArea((std.streambuf*)buffer, null, null, null);
        setPutArea((std.streambuf*)buffer, null, null);
        *((int*)buffer + 14) = 0;
        *((int*)buffer + 15) &= -2;
    }

    internal static void initializeStringBuffer(std.stringbuf* buffer, sbyte* data, uint size, int state)
    {
        *((int*)buffer + 14) = 0;
        *((int*)buffer + 15) = state;
        // Nothing is copied when size is 0 or when bit values 2 and 4 are both set; the state is
        // stored anyway.
        if (size != 0 && (state & 6) != 6)
        {
            sbyte* first = (sbyte*)@new(size);
            Buffer.MemoryCopy(data, first, size, size);
            *((uint*)buffer + 14) = (uint)(first + size);
            // With state 0 and size 5, the 5 bytes are copied and +56 holds first + 5. The get
            // area spans all 5 bytes, and the put area starts at first and ends at first + 5.
            if ((state & 4) == 0)
            {
                setGetArea((std.streambuf*)buffer, first, first, first + size);
            }
            if ((state & 2) == 0)
            {
                // With bit value 8 or 16 set, the put position starts after the copied text rather
                // than at its start.
                setPutArea((std.streambuf*)buffer, first, ((state & 0x18) != 0) ? (first + size) : first, first + size);
                if ((state & 4) != 0)
                {
                    setGetArea((std.streambuf*)buffer, first, null, first);
                }
            }
            *((int*)buffer + 15) |= 1;
        }
    }

    // The string stream's own part: its string buffer, 80 bytes before the stream base it is given.
    internal static void destroyStringStreamBuffer(std.stringstream* streamBase)
    {
        // The stream passes its base, which sits 80 bytes after the string buffer; the buffer is
        // tidied before its streambuf part is destroyed.
        std.stringbuf* buffer = (std.stringbuf*)((byte*)streamBase - 80);
        tidyStringBuffer(buffer);
        destroyStreamBuffer((std.streambuf*)buffer);
    }
}
