/* Stand-in for the module's native half (FoX::SQLQuery, FoX::SQLRecordSet): only the functions that the
   table query (Module1.queryTable) calls. The caller fills a query and reads the record set, in these layouts
   (byte offsets on this 64-bit machine):
   - WideString, the module's std::wstring (24): UTF-16 chars inline while capacity < 8, else a malloc'ed
     buffer at +0; size (uint32) +16, capacity (uint32) +20; always terminated.
   - SQLQuery: text (WideString) +0, select (int32, not 0 for a select) +24, parameter count (uint32) +28,
     parameters (SQLParameter*) +32.
   - SQLParameter (56): name (WideString) +0, value (WideString) +24, field type (int32) +48.
   - SQLRecordSet and SQLRow: count (uint32) +0, SQLRow** / SQLColumn** +8, grown by addRow / addColumn.
   - SQLColumn (48): name (WideString) +0, value (WideString) +24. */
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    union
    {
        uint16_t chars[8];
        uint16_t *buffer;
    } data;
    uint32_t size;
    uint32_t capacity;
} WideString;

typedef struct
{
    WideString name;
    WideString value;
    int32_t type;
} SQLParameter;

typedef struct
{
    WideString text;
    int32_t select;
    uint32_t parameterCount;
    SQLParameter *parameters;
} SQLQuery;

typedef struct
{
    WideString name;
    WideString value;
} SQLColumn;

/* a record set (SQLRow* items) or a row (SQLColumn* items) */
typedef struct
{
    uint32_t count;
    void **items;
} SQLList;

/* Constructs in result, which holds nothing yet, a copy of source. */
static WideString *copyWideString(WideString *result, const WideString *source)
{
    const uint16_t *chars = source->capacity < 8 ? source->data.chars : source->data.buffer;
    uint16_t *target = result->data.chars;
    result->capacity = 7;
    if (source->size >= 8)
    {
        target = result->data.buffer = malloc((source->size + 1) * sizeof(uint16_t));
        result->capacity = source->size;
    }
    memcpy(target, chars, source->size * sizeof(uint16_t));
    target[source->size] = 0;
    result->size = source->size;
    return result;
}

static void append(SQLList *list, void *item)
{
    list->items = realloc(list->items, (list->count + 1) * sizeof(void *));
    list->items[list->count++] = item;
}

WideString *getQueryText(SQLQuery *query, WideString *result)
{
    return copyWideString(result, &query->text);
}

int32_t getParameterCount(SQLQuery *query)
{
    return (int32_t)query->parameterCount;
}

WideString *getParameterName(SQLQuery *query, WideString *result, uint32_t index)
{
    return copyWideString(result, &query->parameters[index].name);
}

WideString *getParameterValue(SQLQuery *query, WideString *result, uint32_t index)
{
    return copyWideString(result, &query->parameters[index].value);
}

int32_t getParameterType(SQLQuery *query, uint32_t index)
{
    return query->parameters[index].type;
}

bool isSelectQuery(SQLQuery *query)
{
    return query->select != 0;
}

SQLList *createRow(void)
{
    return calloc(1, sizeof(SQLList));
}

SQLColumn *createColumn(void)
{
    return calloc(1, sizeof(SQLColumn));
}

void setColumnData(SQLColumn *column, WideString *name, WideString *value)
{
    copyWideString(&column->name, name);
    copyWideString(&column->value, value);
}

void addColumn(SQLList *row, SQLColumn *column)
{
    append(row, column);
}

void addRow(SQLList *recordSet, SQLList *row)
{
    append(recordSet, row);
}
