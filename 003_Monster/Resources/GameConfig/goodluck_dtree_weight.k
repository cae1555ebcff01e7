ID	power2	power3	power4	power5	rate1	rate2
1	0	2	5	10		
2	0	2	5	10		
3	0	2	5	10		
4	0	2	5	10		
5	0	2	5	10		
