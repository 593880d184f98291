/* Stand-in for the native MobileAppTracking library "mobileapptracker": each function that
   MATBinding calls on the game's paths prints its call and arguments. C# bools arrive as 4-byte ints. */
#include <stdio.h>

typedef struct { const char *name; int quantity; double unitPrice; double revenue; } MATItem;

#define S(s) ((s) ? (s) : "(null)")
#define SAY(...) (printf("[mat] " __VA_ARGS__), printf("\n"), fflush(stdout))

void initNativeCode(const char *advertiserId, const char *conversionKey) { SAY("initNativeCode(%s, %s)", S(advertiserId), S(conversionKey)); }
void setPackageName(const char *packageName) { SAY("setPackageName(%s)", S(packageName)); }
void setDebugMode(int enable) { SAY("setDebugMode(%s)", enable ? "true" : "false"); }
void setSiteId(const char *siteId) { SAY("setSiteId(%s)", S(siteId)); }
int measureSession(void) { SAY("measureSession()"); return 0; }
void measureAction(const char *action) { SAY("measureAction(%s)", S(action)); }
void setEventLevel(int level) { SAY("setEventLevel(%d)", level); }
void setPayingUser(int isPaying) { SAY("setPayingUser(%s)", isPaying ? "true" : "false"); }

void measureActionWithEventItems(const char *action, const MATItem *items, int count, const char *refId, double revenue,
                                 const char *currency, int transactionState, const char *receipt, const char *signature)
{
    SAY("measureActionWithEventItems(%s, %d items, refId '%s', revenue %.2f %s, state %d, receipt %s, signature %s)",
        S(action), count, S(refId), revenue, S(currency), transactionState, S(receipt), S(signature));
    for (int i = 0; i < count; i++)
        SAY("  item %s x%d at %.2f, revenue %.2f", S(items[i].name), items[i].quantity, items[i].unitPrice, items[i].revenue);
}
